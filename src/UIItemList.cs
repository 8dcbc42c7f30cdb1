/*
 * Shows the inventory dialog. It has a consumable tab, a material tab and equip slots split across
 * two pallets. OnShow rebuilds the item list from user items with a positive amount and places
 * each equipped item's model into every slot index listed in its EquipSlot. It also rebuilds the
 * material list. The confirm callbacks for use, equip, unequip and replace update the models, the
 * slots and ItemService, and move focus between the item list and the pallets. currentState
 * records whether the player is browsing or picking a slot, and the back handler uses it to leave
 * slot picking.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using ObreBex.MVVM;
using ObreBex;

public class UIItemList : ObreBex.UIManDialog
{
    /// <summary>
    /// Indexed by the numbers in each item's EquipSlot. Slots whose slot value is 2 or less are
    /// reached through pallet1 at the same index; the rest are reached through pallet2 at the index
    /// minus 3.
    /// </summary>
    public List<UIItemSlotModule> itemSlots;
    public ListInputController listItem;
    public TabInputController tabs;
    public ListInputController listMaterial;
    public FixedListInputController pallet1;
    public FixedListInputController pallet2;
    public ObservableList<ItemDataModel> items = new ObservableList<ItemDataModel>();
    public ObservableList<MaterialItemData> materials = new ObservableList<MaterialItemData>();
    public CanvasGroup canvasPallet1;
    public CanvasGroup canvasPallet2;
    public CanvasGroup materialList;
    public CanvasGroup consumeList;
    public CanvasGroup materialDetail;
    private string _itemDescription = string.Empty;

    [ObreBex.UIManProperty]
    public string ItemDescription
    {
        set
        {
            _itemDescription = value;
            OnPropertyChanged();
        }
        get { return _itemDescription; }
    }

    private string _itemIcon = string.Empty;

    [ObreBex.UIManProperty]
    public string ItemIcon
    {
        set
        {
            _itemIcon = value;
            OnPropertyChanged();
        }
        get { return _itemIcon; }
    }

    private string _itemName = string.Empty;

    [ObreBex.UIManProperty]
    public string ItemName
    {
        set
        {
            _itemName = value;
            OnPropertyChanged();
        }
        get { return _itemName; }
    }

    /// <summary>
    /// Starts as BROWSING. OnConfirmEquip sets EQUIPING, and OnBack and OnCancelReplace set it back
    /// to BROWSING.
    /// </summary>
    private ItemListState currentState;

    /// <summary>
    /// The item that the use, equip and unequip callbacks act on.
    /// </summary>
    private ItemDataModel currentItem;
    public ItemDataModel CurrentItem { get { return currentItem; } }

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        items.Clear();
        var userItems = GM.Service<ItemService>().GetAllUserItem();
        // Every slot gets a fresh empty model before equipped items are placed, so no slot keeps
        // an item from the last showing. An empty Id marks a slot as free for OnConfirmEquip.
        foreach (var t1 in itemSlots)
        {
            t1.DataInstance = new ItemDataModel();
        }

        foreach (var userItem in userItems)
        {
            // Items with zero amount, or with no master record, are left out of the list.
            if (userItem.Amount > 0)
            {
                var itemInfo = GM.Service<ItemService>().GetMasterItem(userItem.Id);
                if (itemInfo != null)
                {
                    var model = new ItemDataModel
                    {
                        Id = userItem.Id,
                        Icon = itemInfo.Icon,
                        Name = GM.Service<MessageService>().GetCommonMessageValueById(itemInfo.Name),
                        Amount = userItem.Amount,
                        Description =
                            GM.Service<MessageService>()
                                .GetCommonMessageValueById(itemInfo.Description),
                        Slot = userItem.EquipSlot,
                        Equipt = userItem.EquipSlot.Count > 0
                    };
                    items.Add(model);
                    if (model.Equipt)
                    {
                        // An item equipped in several slots shares one model instance across all
                        // of them.
                        foreach (var i in userItem.EquipSlot)
                        {
                            itemSlots[i].DataInstance = model;
                        }
                    }
                }
            }
        }

        //material here
        var materialList = GM.Service<MaterialService>().GetAllUserMaterial();
        materials.Clear();
        foreach (var material in materialList)
        {
            if (material.Amount > 0)
            {
                var item = GM.Service<MaterialService>().GetMaterial(material.Id);
                materials.Add(new MaterialItemData
                {
                    Id = material.Id,
                    Icon = item.Icon,
                    Amount = material.Amount,
                    Name = GM.Service<MessageService>().GetCommonMessageValueById(item.Name),
                    Description = GM.Service<MessageService>().GetCommonMessageValueById(item.Description)
                });
            }
        }

        OnSelectItemList();
        ShowFooterGuide();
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
        // Resetting the tab on hide makes the next showing start on the first tab.
        tabs.Select(0);
    }

    /// <summary>
    /// Subscribed once for the object's lifetime; OnBack checks State so that it acts only while
    /// the dialog is shown.
    /// </summary>
    private void Start()
    {
        GM.UI.OnBack += OnBack;
    }

    public void ShowFooterGuide()
    {
        var ff = new List<FooterButtons>();
        ff.Add(FooterButtons.UP_DOWN_ARROW);
        ff.Add(FooterButtons.L1_R1);

        ff.Add(FooterButtons.CIRCLE);
        ff.Add(FooterButtons.XXX);
        GM.UI.Camp.SetFooter(ff);
        GM.UI.Camp.UpdateFooterText(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
        GM.UI.Camp.UpdateFooterText(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
    }

    /// <summary>
    /// Back only matters while the player is picking a slot. It returns to browsing, clears pallet
    /// focus, refocuses the item list and allows back again, which was disabled by OnConfirmEquip.
    /// </summary>
    private void OnBack()
    {
        if (State == UIState.SHOW)
        {
            if (currentState == ItemListState.EQUIPING)
            {
                currentState = ItemListState.BROWSING;
                pallet1.Deselect(true);
                pallet2.Deselect(true);
                listItem.Select();
                GM.UI.AllowBack = true;
            }
        }
    }

    public void OnSelectItem(ItemDataModel itemData)
    {
        ItemIcon = itemData.Icon;
        ItemDescription = itemData.Description;
    }

    public void OnSelectMaterial(MaterialItemData matData)
    {
        ItemName = matData.Name;
        ItemIcon = matData.Icon;
        ItemDescription = matData.Description;
    }

    public void OnClickItem(ItemDataModel itemData)
    {
    }

    void OnConfirmUse(params object[] args)
    {
        tabs.Enable = true;
        // The player applies the effect first; ItemService then updates the stored amount.
        GM.Player.UseItem(currentItem.Id);

        // UseItem returns the amount left; zero or less takes the item off the list and clears
        // every slot that holds it.
        var result = GM.Service<ItemService>().UseItem(currentItem.Id);
        if (result > 0)
        {
            currentItem.Amount = result;
        }
        else
        {
            items.Remove(currentItem);
            for (var i = 0; i < itemSlots.Count; i++)
            {
                var itemSlot = itemSlots[i];
                if (itemSlot.DataInstance.Id == currentItem.Id)
                {
                    itemSlot.DataInstance = new ItemDataModel();
                }
            }
        }

        GM.UI.AllowBack = true;
        listItem.Select();
    }

    /// <summary>
    /// Enters slot picking with back and tabs disabled. Focus goes to the first empty slot in list
    /// order. For example, if slots 0 to 2 are filled and slot 3 is empty, pallet2.Select(0) is
    /// called. When every slot is filled, pallet1.Select(0) is used instead.
    /// </summary>
    void OnConfirmEquip(params object[] args)
    {
        OnSelectItem(currentItem);
        currentState = ItemListState.EQUIPING;
        GM.UI.AllowBack = false;
        listItem.Deselect();
        tabs.Enable = false;
        var slotfocus = false;
        for (var i = 0; i < itemSlots.Count; i++)
        {
            var slot = itemSlots[i];
            if (string.IsNullOrEmpty(slot.DataInstance.Id))
            {
                if (slot.slot <= 2)
                {
                    slotfocus = true;
                    pallet1.Select(i);
                }
                else
                {
                    slotfocus = true;
                    pallet2.Select(i - 3);
                }

                break;
            }
        }

        if (!slotfocus)
        {
            pallet1.Select(0);
        }
    }

    /// <summary>
    /// Clears every slot holding the current item and resets its slot list and equipped flag. The
    /// service's UnEquipItem is called once for each matching slot.
    /// </summary>
    void OnConfirmUnEquip(params object[] args)
    {
        tabs.Enable = true;
        for (var i = 0; i < itemSlots.Count; i++)
        {
            var itemSlot = itemSlots[i];
            if (itemSlot.DataInstance.Id == currentItem.Id)
            {
                itemSlot.DataInstance = new ItemDataModel();
                currentItem.Slot.Clear();
                currentItem.Equipt = false;
                GM.Service<ItemService>().UnEquipItem(currentItem.Id);
            }
        }

        listItem.Select();
    }

    void OnDialogHide(params object[] args)
    {
    }

    /// <summary>
    /// Re-enables tabs and back. The item list is refocused only outside slot picking, because the
    /// pallets hold focus during it.
    /// </summary>
    void OnCancelConfirm(params object[] args)
    {
        tabs.Enable = true;
        GM.UI.AllowBack = true;
        if (currentState != ItemListState.EQUIPING)
            listItem.Select();
    }

    /// <summary>
    /// Resets the state first so that OnCancelConfirm refocuses the item list.
    /// </summary>
    void OnCancelReplace(params object[] args)
    {
        currentState = ItemListState.BROWSING;
        OnCancelConfirm(null);
    }

    public void OnClickSlot(UIItemSlotModule slot, bool forceReplace = false)
    {
    }

    /// <summary>
    /// args[0] must be the target UIItemSlotModule. Its slot number is removed from the occupying
    /// item's slot list, and Equipt is recomputed, so an item in two slots stays equipped. The
    /// service is told, then OnClickSlot is called with forceReplace set.
    /// </summary>
    void OnConfirmReplaceItem(params object[] args)
    {
        var slot = (UIItemSlotModule) args[0];
        slot.DataInstance.Slot.Remove(slot.slot);
        slot.DataInstance.Equipt = slot.DataInstance.Slot.Count > 0;
        GM.Service<ItemService>().UnEquipItemOnSlot(slot.DataInstance.Id, slot.slot);
        OnClickSlot(slot, true);
    }

    /// <summary>
    /// Shows the consumable list and both pallets and hides the material views. Deselect(true)
    /// followed by Select(0, false) puts focus back on the first row.
    /// </summary>
    public void OnSelectItemList()
    {
        ItemName = string.Empty;
        ItemIcon = string.Empty;
        ItemDescription = string.Empty;
        consumeList.alpha = 1;
        materialList.alpha = 0;
        materialDetail.alpha = 0;
        canvasPallet1.alpha = 1;
        canvasPallet2.alpha = 1;
        listMaterial.Deselect();
        listItem.Deselect(true);
        listItem.Select(0, false);
        tabs.Enable = true;
    }

    /// <summary>
    /// Hides the pallets because materials cannot be equipped, and moves focus to the material
    /// list.
    /// </summary>
    public void OnSelectMaterialList()
    {
        ItemName = string.Empty;
        ItemIcon = string.Empty;
        ItemDescription = string.Empty;
        consumeList.alpha = 0;
        materialList.alpha = 1;
        materialDetail.alpha = 1;
        canvasPallet1.alpha = 0;
        canvasPallet2.alpha = 0;
        listItem.Deselect();
        listMaterial.Select();
    }

    private enum ItemListState
    {
        BROWSING,
        SELECTING,
        EQUIPING
    }
}
