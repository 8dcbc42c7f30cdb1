/*
 * Ink shop dialog shown over the UIShop screen. OnShow takes an optional shop id, builds lstInk
 * from that shop's item list, sets the footer buttons and turns on UIShop's background and gold
 * display. Selecting an ink copies its icon, name and description into the bound properties, and
 * clicking opens either a purchase confirmation or a not-enough-gold popup. While a popup is open
 * the list input is deselected and the back handler is removed, and closing the popup restores
 * both. When hiding completes, UIShop is sent back to its main menu.
 */
using ObreBex;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ObreBex.MVVM;

public class UIInkShop : UIManDialog
{
    /// <summary>
    /// List input controller; it is deselected while a popup is open so list navigation does not
    /// run under it.
    /// </summary>
    public ListInputController lic;

    public ObservableList<InkModel> lstInk = new ObservableList<InkModel>();
    /// <summary>
    /// Keeps its previous value when OnShow receives no arguments, so the last shop shown is loaded
    /// again.
    /// </summary>
    private string idShop = string.Empty;

    private UIShop uiShop;

    private string _icon = string.Empty;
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

    private string _name = string.Empty;
    [UIManProperty]
    public string Name
    {
        get { return _name; }
        set
        {
            _name = value;
            OnPropertyChanged();
        }
    }

    private string _desctiption = string.Empty;
    [UIManProperty]
    public string Desctiption
    {
        get { return _desctiption; }
        set
        {
            _desctiption = value;
            OnPropertyChanged();
        }
    }

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // OnBack unsubscribes itself, so each show adds one handler and each back press removes
        // it.
        GM.UI.OnBack += OnBack;
        if (args.Length > 0)
            idShop = args[0].ToString();
        LoadInkData();

        SetFooter();

        // Cached here and used later by OnHideComplete and ConfirmBuyInk, so those depend on
        // OnShow having run first.
        uiShop = SingletonBehaviour<UIMan>.Instance.GetHandler<UIShop>();
        uiShop.IsShowBackground = true;
        uiShop.IsShowGold = true;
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
        uiShop.BackMainMenu();
    }

    private void OnBack()
    {
        GM.UI.OnBack -= OnBack;
        HideMe();
    }
        
    public void ClickInk(InkModel data)
    {
        // Clicking an ink the player already owns does nothing.
        if (data.IsUse)
            return;

        // Gold is checked here only to choose which popup to show; ConfirmBuyInk checks it again
        // before spending anything.
        int moneyUser = SingletonBehaviour<UIMan>.Instance.GetHandler<UIShop>().UserMoney;

        if (moneyUser >= data.Price)
        {
            // Deselecting the list and removing the back handler keep input away from the shop
            // while the popup is open; ConfirmBuyInk and ConfirmNotBuy restore both.
            lic.Deselect(false);
            GM.UI.OnBack -= OnBack;
            // open popup buy
            string mess = GetMessageData(LocalizeKey.TXT_PURCHASE_INK) + "\n\n<color=red>" + data.Name;
            // data is passed as the popup argument and comes back as param[0] in the callbacks.
            SingletonBehaviour<UIMan>.Instance.ShowPopup(string.Empty, mess
                , GetMessageData(LocalizeKey.TXT_YES), GetMessageData(LocalizeKey.TXT_NO), ConfirmBuyInk, ConfirmNotBuy, data);
        }
        else
        {
            lic.Deselect(false);
            // show popup error
            GM.UI.OnBack -= OnBack;
            Logger.Log("Not Enough Money");


            SingletonBehaviour<UIMan>.Instance.ShowLocalizePopup(
                string.Empty,
                LocalizeKey.TXT_NOTENOUGHGOLD,
                "OK",
                ConfirmNotBuy
            );
        }

    }

    /// <summary>
    /// Looks up a common message by id and, when param is given, fills it in with string.Format;
    /// for example, a text "Buy {0}?" with param "Red" gives "Buy Red?".
    /// </summary>
    string GetMessageData(string id,string param=null)
    {
        if (param != null)
            return string.Format(GM.Service<MessageService>().GetCommonMessageValueById(id),param);
        else
            return GM.Service<MessageService>().GetCommonMessageValueById(id);
    }

    private void SetFooter()
    {
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIShop>().ShowFooterMenuButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_BUY);
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIShop>().ShowFooterMenuButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIShop>().ShowFooterMenuButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
    }

    /// <summary>
    /// Used for both "No" and the not-enough-gold "OK", returning focus to the list and re-adding
    /// the back handler.
    /// </summary>
    void ConfirmNotBuy(object[] param)
    {
        lic.Select();
        GM.UI.OnBack += OnBack;
    }

    public void ConfirmBuyInk(object[] param)
    {
        InkModel data = (InkModel)param[0];
        if (data.IsUse)
            return;

        int moneyUser = SingletonBehaviour<UIMan>.Instance.GetHandler<UIShop>().UserMoney;
        if (moneyUser >= data.Price)
        {
            moneyUser -= data.Price;
            // Gold is deducted through UIShop before TattooService records the purchase, and
            // setting IsUse marks the entry as owned so later clicks ignore it.
            uiShop.UserMoney -= data.Price;

            GM.Service<TattooService>().BuyInk(data.InkId);
            data.IsUse = true;
        }
        // Runs whether or not the purchase went through, handing input back to the list.
        lic.Select();
        GM.UI.OnBack += OnBack;
    }

    public void OnSelectInk(InkModel data)
    {
        Icon = data.Icon;
        Desctiption = data.Description;
        Name = data.Name;
    }

    public void LoadInkData()
    {
        // Clearing first keeps a reopened shop from appending duplicate entries.
        lstInk.Clear();
        MasterNPCShop master = GM.Service<NPCShopService>().GetNPCShop(idShop);

        for (int i = 0; i < master.ListItem.Count; i++)
        {
            // Each shop item id maps to an item record whose IDItem is the ink's master id.
            ItemShopData data = GM.Service<NPCShopService>().GetItemShop(master.ListItem[i]);
            MasterInk mInk = GM.Service<TattooService>().GetMasterInk(data.IDItem);
            InkModel model = new InkModel();

            model.InkId = mInk.Id;
            // Marked as owned when TattooService holds a user ink with this id.
            model.IsUse = (GM.Service<TattooService>().GetUserInk(mInk.Id) == null) ? false : true;
            model.Price = mInk.Price;
            model.Icon = mInk.Icon;
            // Master Name and Description are message ids, resolved to display text here.
            model.Name = GM.Service<MessageService>().GetCommonMessageValueById(mInk.Name);
            model.Description = GM.Service<MessageService>().GetCommonMessageValueById(mInk.Description);


            lstInk.Add(model);
        }
    }
}
