/*
 * Detail dialog for one owned item or material, chosen by the id passed as the first OnShow
 * argument. OnShow picks a loader by a substring of that id. Each loader copies the name, type,
 * prices, owned and maximum counts, icon and message-looked-up description into properties that
 * raise OnPropertyChanged. It also rebuilds getFroms with the shops at drop locations the player
 * has visited, as reported by HistoryService.WasVisited. Back handling follows the other history
 * dialogs, and on hiding it calls UIHistoryItem.ReSelect so the list takes back the back action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;

public class UIHistoryItemDetail : UIManDialog
{
    public ObservableList<ItemButton> dropFroms = new ObservableList<ItemButton>();
    public ObservableList<ItemButton> getFroms = new ObservableList<ItemButton>();

    private string itemID = string.Empty;
    /// <summary>
    /// Label prefixes joined with values to form the type and count lines.
    /// </summary>
    private string strType = "Type: ";
    private string strCurrentOwn = "Current Own: ";
    private string strMaxOwn = "Max Own: ";

    private string _itemName = string.Empty;
    private string _itemType = string.Empty;
    private int _buyPrice;
    private int _sellPrice;
    /// <summary>
    /// Shows "null" until a loader runs, e.g. for an id that matches no branch.
    /// </summary>
    private string _currentOwn = "null";
    private string _maxOwn = "null";
    private string _icon = string.Empty;
    private string _description = string.Empty;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // ToString accepts any argument type, unlike the string cast in the enemy detail dialog.
        itemID = args[0].ToString();

        // The checks run in this order and stop at the first hit, so an id containing both "ITEM"
        // and "MAT" is shown as an item; an id containing none of the three loads nothing.
        if (itemID.Contains("ITEM")) {
            ShowItemInfo();
        } else if (itemID.Contains("MAT")) {
            ShowMaterialInfo();
        } else if (itemID.Contains("INK")) {
            ShowInkInfo();
        }

        GM.UI.OnBack += OnBack;
        List<FooterButtons> lstButtons = new List<FooterButtons>();
        lstButtons.Add(FooterButtons.CIRCLE);
        lstButtons.Add(FooterButtons.XXX);

        SingletonBehaviour<UIMan>.Instance.GetHandler<UICamp>().SetFooter(lstButtons);
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
        // Runs once hiding completes, so the list takes the back action only after this dialog is
        // gone.
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIHistoryItem>().ReSelect();
    }

    private void OnBack()
    {
        HideMe();
        GM.UI.OnBack -= OnBack;
    }

    private void ShowItemInfo()
    {
        var data = GM.Service<ItemService>().GetMasterItem(itemID);

        ItemName = data.Name;
        ItemType = strType + data.TypeName;
        BuyPrice = data.BuyPrice;
        SellPrice = data.SellPrice;

        // A missing user record means nothing is owned, giving "Current Own: 0".
        UserItem userItem = GM.Service<ItemService>().GetUserItem(data.Id);
        CurrentOwn = strCurrentOwn + (userItem != null ? userItem.Amount : 0);
        // Concatenates the master limit, e.g. "Max Own: 99".
        MaxOwn = strMaxOwn + data.MaxOwn;

        Icon = data.Icon;
        // data.Description holds a message id, which MessageService turns into the shown text.
        Description = GM.Service<MessageService>().GetCommonMessageValueById(data.Description);

        // Cleared so that entries from a previous show do not remain.
        dropFroms.Clear();
        var source = GM.Service<HistoryService>().GetDropSource(data.DropSource);
        for (int i = 0; i < source.Sources.Count; i++) {
            UserEnemy enemy = GM.Service<FieldService>().GetUserEnemy(source.Sources[i]);
            if (enemy.KillCount > 0) {
                var monster = GM.Service<HistoryService>().GetEnemyById(enemy.Id);
            }
        }

        getFroms.Clear();
        var location = GM.Service<HistoryService>().GetDropLocation(data.DropLocation);
        // Only locations present in the visited records contribute, e.g. locations [S1, S2] with
        // only S2 visited add one entry holding S2's shop description.
        for (int i = 0; i < location.Locations.Count; i++) {
            if(GM.Service<HistoryService>().WasVisited(location.Locations[i])) {
                var store = GM.Service<NPCShopService>().GetNPCShop(location.Locations[i]);
                // Each entry gets Id 0 and is told apart only by its text.
                getFroms.Add(new ItemButton()
                {
                    Id = 0,
                    _text = store.Description
                });
            }
        }
    }

    /// <summary>
    /// Mirrors ShowItemInfo, with MaterialService as the source of master and owned data.
    /// </summary>
    private void ShowMaterialInfo()
    {
        var data = GM.Service<MaterialService>().GetMaterial(itemID);

        ItemName = data.Name;
        ItemType = strType + data.TypeName;
        BuyPrice = data.BuyPrice;
        SellPrice = data.SellPrice;

        UserMaterial userItem = GM.Service<MaterialService>().GetUserMaterial(data.Id);
        // A missing user material record counts as 0 owned.
        CurrentOwn = strCurrentOwn + (userItem != null ? userItem.Amount : 0);
        MaxOwn = strMaxOwn + data.MaxOwn;

        Icon = data.Icon;
        Description = GM.Service<MessageService>().GetCommonMessageValueById(data.Description);

        dropFroms.Clear();
        var source = GM.Service<HistoryService>().GetDropSource(data.DropSource);
        for (int i = 0; i < source.Sources.Count; i++) {
            UserEnemy enemy = GM.Service<FieldService>().GetUserEnemy(source.Sources[i]);
            if (enemy.KillCount > 0) {
                var monster = GM.Service<HistoryService>().GetEnemyById(enemy.Id);
            }
        }

        getFroms.Clear();
        var location = GM.Service<HistoryService>().GetDropLocation(data.DropLocation);
        for (int i = 0; i < location.Locations.Count; i++) {
            if (GM.Service<HistoryService>().WasVisited(location.Locations[i])) {
                var store = GM.Service<NPCShopService>().GetNPCShop(location.Locations[i]);
                getFroms.Add(new ItemButton()
                {
                    Id = 0,
                    _text = store.Description
                });
            }
        }
    }

    private void ShowInkInfo()
    {
        
    }

    [UIManProperty]
    public string ItemName
    {
        get { return _itemName; }
        set
        {
            _itemName = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemType
    {
        get { return _itemType; }
        set
        {
            _itemType = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuyPrice
    {
        get { return _buyPrice; }
        set
        {
            _buyPrice = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int SellPrice
    {
        get { return _sellPrice; }
        set
        {
            _sellPrice = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string CurrentOwn
    {
        get { return _currentOwn; }
        set
        {
            _currentOwn = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string MaxOwn
    {
        get { return _maxOwn; }
        set
        {
            _maxOwn = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string Icon
    {
        get { return _icon; }
        set
        {
            _icon = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string Description
    {
        get { return _description; }
        set
        {
            _description = value;
            OnPropertyChanged();
        }
    }
}
