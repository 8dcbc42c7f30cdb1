/*
 * Drives an inventory dialog with three tabbed lists (consumable items, materials and inks) and a
 * row of equip slots split across two palettes. OnShow rebuilds the lists from the item, material
 * and tattoo services, blanks every slot, and then LoadItems fills the slots that hold equipped
 * items. Clicking an item opens a popup whose callbacks use, equip or unequip the shared
 * currentItem. Equipping sets currentState to EQUIPING and moves focus to a palette until
 * OnClickSlot or OnBack returns it to BROWSING. The bound properties feed the detail pane, and the
 * module classes at the end pass list and slot events back to this dialog or to other controllers.
 */
#define LOGGER

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using ObreBex;
using ObreBex.MVVM;
using BehaviorDesigner.Runtime;

public class UIInventory : UIManDialog
{
	/// <summary>
	/// Indexed by the slot number that the item service stores: LoadItems uses EquipSlot values
	/// directly as indexes, and OnConfirmEquip maps indexes 0-2 to pallet1 and 3 onward to pallet2
	/// at i - 3.
	/// </summary>
	public List<UIItemSlotModule> itemSlots;
	public ListInputController listItem;
	public TabInputController tabs;
	public ListInputController listMaterial;
	public ListInputController listInk;
	public FixedListInputController pallet1;
	public FixedListInputController pallet2;
	public CanvasGroup materialList;
	public CanvasGroup consumeList;
	public CanvasGroup inkList;
	public Image pallet1Cover;
	public Image pallet2Cover;
	public RectTransform transMainPallet;
	public RectTransform transSubPallet;
	public Vector2 startPosMainPallet;
	public Vector2 startPosSubPallet;
	const string imageItemNomal = "potionblack";
	const string imageItemHighlight = "potionlight";
	/// <summary>
	/// Set to EQUIPING by OnConfirmEquip while a palette slot is chosen; OnClickSlot,
	/// OnCancelReplace and OnBack put it back to BROWSING, and OnClickItem ignores clicks in any
	/// other state.
	/// </summary>
	ItemListState currentState = ItemListState.BROWSING;
	/// <summary>
	/// Set only by OnClickItem, and read by every popup callback and by OnClickSlot, so those must
	/// run after an item click.
	/// </summary>
	ItemDataModel currentItem;

    public ItemDataModel CurrentItem { get { return currentItem; } }
	bool _nullItem = false;

	public override void OnShow (params object[] args)
	{
		base.OnShow(args);
		// The teleport branch of OnConfirmUse removes this handler while the teleport dialog is
		// open, and HideTelePopup adds it back.
		GM.UI.OnBack += OnBack;
		// Panel 1 puts pallet1 at the main position and chains pallet1 to pallet2 for navigation.
		// Otherwise the positions swap and pallet2 leads, and the null ends stop navigation from
		// wrapping.
		if (GlobalDefine.ItemPanel == 1)
		{
			transMainPallet.anchoredPosition = startPosMainPallet;
			transSubPallet.anchoredPosition = startPosSubPallet;
			pallet1.nextList = pallet2;
			pallet2.prevList = pallet1;
			pallet2.nextList = null;
			pallet1.prevList = null;
		}
		else
		{
			transMainPallet.anchoredPosition = startPosSubPallet;
			transSubPallet.anchoredPosition = startPosMainPallet;
			pallet2.nextList = pallet1;
			pallet1.prevList = pallet2;
			pallet1.nextList = null;
			pallet2.prevList = null;
		}
		GM.UI.Camp.ShowStats = true;
		GM.UI.Camp.ShowPoint = true;

		// Cleared before refilling so that reopening the dialog does not duplicate entries.
		materials.Clear();
		inks.Clear();
		// Each slot starts as a placeholder with no Id. Slots that no longer hold an equipped item
		// stay blank, and OnConfirmEquip's IsNullOrEmpty test treats them as free.
		foreach (var itemSlot in itemSlots) {
            itemSlot.DataInstance = new ItemDataModel {
				Icon = imageItemNomal,
				IconNormal = imageItemNomal,
				IconHighlight = imageItemHighlight,
				Equipt = false
			};
		}
        
		LoadItems();

		var userMaterials = GM.Service<MaterialService>().GetAllUserMaterial();
		foreach (var userMaterial in userMaterials) {
			// Materials with a zero amount are left out of the list.
			if (userMaterial.Amount > 0) {
				var masterMaterial = GM.Service<MaterialService>().GetMaterial(userMaterial.Id);
				materials.Add(new MaterialItemData{
					Id = userMaterial.Id,
					Icon = masterMaterial.Icon,
					Amount = userMaterial.Amount,
					Name = GM.Service<MessageService>().GetCommonMessageValueById(masterMaterial.Name),
					Description = GM.Service<MessageService>().GetCommonMessageValueById(masterMaterial.Description)
				});
			}
		}

		// Every ink the player owns is listed, whether or not it sits in a tattoo slot.
		foreach (var userInk in GM.Service<TattooService>().GetAllUserInk()) {
			var masterInk = GM.Service<TattooService>().GetMasterInk(userInk.Id);
			inks.Add(new InkModel{
				InkId = userInk.Id,
				IsUse = userInk.InkStatus,
				Icon = masterInk.Icon,
				Name = GM.Service<MessageService>().GetCommonMessageValueById(masterInk.Name),
				Description = GM.Service<MessageService>().GetCommonMessageValueById(masterInk.Description)
			});
		}

		tabs.Enable = true;
		tabs.Sort();
		tabs.Select(0);
	}

    /// <summary>
    /// Rebuilds items from the service, skipping zero amounts and ids without a master record. Each
    /// equipped item is copied into every slot in its EquipSlot, so an item held in slots 0 and 4
    /// shows twice. It never blanks slots itself, so callers other than OnShow clear stale slots
    /// first.
    /// </summary>
    private void LoadItems() {
		items.Clear();
		var userItems = GM.Service<ItemService>().GetAllUserItem();
		foreach (var userItem in userItems) {
			if (userItem.Amount > 0) {
				var masterItem = GM.Service<ItemService>().GetMasterItem(userItem.Id);
				if (masterItem != null) {
					var itemInstance = new ItemDataModel{
							Id = userItem.Id,
							Icon = masterItem.Icon,
							IconNormal = masterItem.Icon,
                            IconHighlight = "ItemHighlight/" + masterItem.Icon,
							Name = GM.Service<MessageService>().GetCommonMessageValueById(masterItem.Name),
							Amount = userItem.Amount,
							Description = GM.Service<MessageService>().GetCommonMessageValueById(masterItem.Description),
							Slot = userItem.EquipSlot,
							Equipt = userItem.EquipSlot.Count > 0,
							CanEquipt = masterItem.CanEquip
					};

					items.Add(itemInstance);
					if (itemInstance.Equipt) {
						foreach (var slot in userItem.EquipSlot) {
							// A stored slot value at or past itemSlots.Count makes this indexer
							// throw ArgumentOutOfRangeException.
							var itemSlot = itemSlots[slot];
							// The slot gets its own copy, so the amount has to be updated in both
							// places, as OnConfirmUse does.
							itemSlot.DataInstance = new ItemDataModel {
								Id = itemInstance.Id,
								Icon = itemInstance.Icon,
								IconNormal = itemInstance.IconNormal,
								IconHighlight = itemInstance.IconHighlight,
								Equipt = itemInstance.Equipt,
								Amount = itemInstance.Amount
							};
						}
					}
				}
			}
		}
	}

	public override void OnShowComplete ()
	{
		ItemIcon = string.Empty;
		base.OnShowComplete ();
		ShowFooterGuide();
	}

	public override void OnHide ()
	{
		base.OnHide ();
		tabs.Enable = false;
	}

	public override void OnHideComplete ()
	{
		base.OnHideComplete ();
	}

	public void OnSelectItem(ItemDataModel itemData)
	{
		ItemName = itemData.Name;
		// For example, Icon "potion01" becomes "ItemBig/potion01"; inks use the "InkBig/" folder
		// instead.
		ItemIcon = "ItemBig/" + itemData.Icon;
		ItemDescription = itemData.Description;
	}

	public void OnSelectMaterial(MaterialItemData itemData)
	{
		ItemName = itemData.Name;
		ItemIcon = "ItemBig/" + itemData.Icon;
		ItemDescription = itemData.Description;
	}

	public void OnSelectInk(InkModel itemData)
	{
		ItemName = itemData.Name;
		ItemIcon = "InkBig/" + itemData.Icon;
		ItemDescription = itemData.Description;
	}

	public void OnClickItem (ItemDataModel itemData) {
		if (currentState != ItemListState.BROWSING) {
			return;
		}
		// Items that cannot be equipped get only a close sound and open no popup.
		if (!itemData.CanEquipt) {
			GM.Sound.PlayEffect(SoundType.SFX_CAMP_CLOSE, null, false);
			return;
		}
        GM.Sound.PlayEffect(SoundType.SFX_ENTER, null, false);
		tabs.Enable = false;
		currentItem = itemData;
		listItem.Deselect(false);
		if (currentItem.Equipt) {
			var btnUse = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_USE);
			var btnUnEquip = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_UNEQUIP);
			var btnEquip = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_EQUIP);
			var btnCancel = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_CANCEL);
			// The callbacks after OnDialogHide line up, in order, with the button labels that
			// follow; the unequipped branch drops UnEquip from both.
			UIMan.Instance.ShowDialog<UICommonPopup>(new UICallback(OnDialogHide, OnConfirmUse, OnConfirmUnEquip, OnConfirmEquip, OnCancelConfirm), string.Empty, btnUse, btnUnEquip, btnEquip, btnCancel);
		} else {
			var btnUse = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_USE);
			var btnEquip = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_EQUIP);
			var btnCancel = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_CANCEL);
			UIMan.Instance.ShowDialog<UICommonPopup>(new UICallback(OnDialogHide, OnConfirmUse, OnConfirmEquip, OnCancelConfirm), string.Empty, btnUse, btnEquip, btnCancel);
		}
	}

	/// <summary>
	/// Teleport items open the teleport dialog, unless the player is in combat or inside a house.
	/// Other items are applied to the player, decremented in the service, and the slots and list
	/// are refreshed.
	/// </summary>
	private void OnConfirmUse(object[] args) {
		tabs.Enable = true;
		var masterItem = GM.Service<ItemService>().GetMasterItem(currentItem.Id);
		if(masterItem.IsTeleport)
		{
			GM.UI.AllowBack = false;
			// Combat is checked first, so when both conditions hold only the combat message
			// appears.
			if (IsInCombat() || UIManExt.IsJumpInHouse) {
				if (IsInCombat ()) {
					UIMan.Instance.ShowPopup (string.Empty, GM.Service<MessageService> ().GetCommonMessageValueById ("TXT_INCOMBAT_TELEPORT"),
						"OK",
						param => {
							GM.UI.AllowBack = true;
						});
				} else if (UIManExt.IsJumpInHouse) {
					UIMan.Instance.ShowPopup (string.Empty, GM.Service<MessageService> ().GetCommonMessageValueById ("TXT_INHOUSE_TELEPORT"),
						"OK",
						param => {
							GM.UI.AllowBack = true;
						});
				}
				listItem.Select(listItem.SelectedIndex, false);
			} else {
				GM.UI.OnBack -= OnBack;
				listItem.Deselect(false);
				tabs.Enable = false;
				UIMan.Instance.ShowDialog<UITeleport>();
				// The item id is stored on the player after the dialog opens; the teleport
				// dialog's later handling of it is not part of this class.
				GM.Player.ItemTeleId = masterItem.Id;
			}
		}
		else
		{
			GM.Player.UseItem(currentItem.Id);
			GM.UI.Camp.ShowInfoUser();
			// The service returns the remaining count. With 3 potions it returns 2 and the slot
			// copies show 2; with 1 it returns 0 and those slots are blanked.
			var amount = GM.Service<ItemService>().UseItem(currentItem.Id);
			if (amount > 0) {
				currentItem.Amount = amount;
				for (int i = 0; i < itemSlots.Count; i++) {
					var slot = itemSlots[i];
					if (slot.DataInstance.Id == currentItem.Id) {
						slot.DataInstance.Amount = amount;
					}
				}
			} else {
				for (int i = 0; i < itemSlots.Count; i++) {
					var slot = itemSlots[i];
					if (slot.DataInstance.Id == currentItem.Id) {
						slot.DataInstance = new ItemDataModel {
							Id = string.Empty,
							Icon = imageItemNomal,
							IconNormal = imageItemNomal,
							IconHighlight = imageItemHighlight,
							Equipt = false
						};
					}
				}
			}
			GM.UI.AllowBack = true;
			// Rebuilding creates new list entries, so the item drops out of the list once its
			// amount reaches zero, and currentItem no longer refers to an entry in items.
			LoadItems();
			listItem.Refresh(false);
			listItem.Select();

			GM.UI.Camp.ShowBuffDebuff();
		}
	}

	private void OnConfirmTele(object[] args) {

	}

	/// <summary>
	/// Preselects the first free slot for the player. On panel 1 all slots are scanned from index
	/// 0. Otherwise pallet2 (index 3 onward) is scanned first, then pallet1. With no free slot,
	/// pallet1 index 0 is selected so that the player picks one to replace. Example on panel 1:
	/// slots 0 and 1 filled and 2 empty gives pallet1.Select(2); slots 0-2 filled and 3 empty gives
	/// pallet2.Select(0).
	/// </summary>
	private void OnConfirmEquip(object[] args) {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER, null, false);
		OnSelectItem(currentItem);
		currentState = ItemListState.EQUIPING;
		GM.UI.AllowBack = false;
		listItem.Deselect(false);
		tabs.Enable = false;
		var hasEmptySlot = false;
		if (GlobalDefine.ItemPanel == 1) {
			for (int i = 0; i < itemSlots.Count; i++) {
				var slot = itemSlots[i];
				if (string.IsNullOrEmpty(slot.DataInstance.Id)) {
					if (slot.slot <= 2) {
						hasEmptySlot = true;
						pallet1.Select(i);
					} else {
						hasEmptySlot = true;
						pallet2.Select(i - 3);
					}
					break;
				}
			}
			if (hasEmptySlot == false) {
				pallet1.Select(0);
			}
		} else {
			for (var i = 3; i < itemSlots.Count; i++) {
				var slot = itemSlots[i];
				if (string.IsNullOrEmpty(slot.DataInstance.Id)) {
					hasEmptySlot = true;
					pallet2.Select(i-3);
					break;
				}
			}
			if (hasEmptySlot == false) {
				for (int i = 0; i < itemSlots.Count; i++) {
					var slot = itemSlots[i];
					if (string.IsNullOrEmpty(slot.DataInstance.Id)) {
						if (slot.slot <= 2 ) {
							hasEmptySlot = true;
							pallet1.Select(i);
						}
						// The first free slot found ends this fallback scan, and only a slot
						// numbered 2 or lower is selected.
						break;
					}
				}
			}
			if (hasEmptySlot == false) {
				pallet1.Select(0);
			}
		}
	}

	/// <summary>
	/// Blanks every slot that shows the current item. The Slot list is cleared and UnEquipItem is
	/// called once for each matching slot, and the item list is not reloaded.
	/// </summary>
	private void OnConfirmUnEquip(object[] args) {
		tabs.Enable = true;
		for (int i = 0; i < itemSlots.Count; i++) {
			var slot = itemSlots[i];
			if (slot.DataInstance.Id == currentItem.Id) {
				slot.DataInstance = new ItemDataModel {
					Id = string.Empty,
					Icon = imageItemNomal,
					IconNormal = imageItemNomal,
					IconHighlight = imageItemHighlight,
					Equipt = false
				};
				currentItem.Slot.Clear();
				currentItem.Equipt = false;
				GM.Service<ItemService>().UnEquipItem(currentItem.Id);
			}
		}
		listItem.Select();
	}

	private void OnDialogHide(object[] args) {
	}

	private void OnCancelConfirm(object[] args) {
		tabs.Enable = true;		
		GM.UI.AllowBack = true;
		// While EQUIPING, focus stays on the palette, so the item list is not reselected.
		if (currentState != ItemListState.EQUIPING) {
			listItem.Select();
		}
	}

	private void OnCancelReplace(object[] args) {
		// Resetting the state first lets OnCancelConfirm reselect the item list.
		currentState = ItemListState.BROWSING;
		OnCancelConfirm(null);
	}

	/// <summary>
	/// Deselects both palettes. If the slot holds a different item and no replacement is forced, it
	/// asks for confirmation and passes the slot as the popup argument. Otherwise it ends
	/// equipping, records the slot number once in currentItem.Slot, writes a copy into the slot and
	/// saves the change in the service. A slot that already holds the current item skips the
	/// prompt.
	/// </summary>
	public void OnClickSlot(UIItemSlotModule slot, bool forceReplace = false) 
    {
		GM.Sound.PlayEffect(SoundType.SFX_ITEMEQUIP, null, false);
		pallet1.Deselect(true);
		pallet2.Deselect(true);
		if (!forceReplace && !string.IsNullOrEmpty(slot.DataInstance.Id) && slot.DataInstance.Id != currentItem.Id) {
			var replaceMsg = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_REPLACETHISITEM);
			var btnYes = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_YES);
			var btnNo = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_NO);
            UIMan.Instance.ShowPopup(string.Empty, replaceMsg, btnYes, btnNo, OnConfirmReplaceItem, OnCancelReplace, slot);
			return;
		}
		GM.UI.AllowBack = true;
		tabs.Enable = true;
		listItem.Select();
		currentState = ItemListState.BROWSING;
		if (!currentItem.Slot.Contains(slot.slot)) { 
			currentItem.Slot.Add(slot.slot);
		}
		currentItem.Equipt = true;
		slot.DataInstance = new ItemDataModel {
			Id = currentItem.Id,
			Icon = currentItem.Icon,
			IconNormal = currentItem.IconNormal,
			IconHighlight = currentItem.IconHighlight,
			Equipt = false,
			Amount = currentItem.Amount,
		};
		GM.Service<ItemService>().EquipItem(currentItem.Id, slot.slot);
    }

    private void OnConfirmReplaceItem(object[] args) {
		Logger.Log("sound equipt");
		GM.Sound.PlayEffect(SoundType.SFX_ITEMEQUIP, null, false);
		// The slot comes from the last ShowPopup argument in OnClickSlot.
		var slot = (UIItemSlotModule)args[0];
		// Drops this slot from the displaced item's list entry and unequips it in the service
		// before the forced equip.
		foreach (var listEntry in items) {
			if (listEntry.Id == slot.DataInstance.Id) {
				listEntry.Slot.Remove(slot.slot);
				listEntry.Equipt = listEntry.Slot.Count > 0;
			}
		}
        
		GM.Service<ItemService>().UnEquipItemOnSlot(slot.DataInstance.Id, slot.slot);
		// The slot still shows the displaced id, so forceReplace is needed to get past the prompt
		// check.
		OnClickSlot(slot, true);        
	}

	/// <summary>
	/// Each tab handler clears the detail pane and shows only its own list through CanvasGroup
	/// alpha. It deselects the other lists and sets NullItem when its list is empty.
	/// </summary>
	public void OnSelectItemList() {
		ItemName = string.Empty;
		ItemIcon = string.Empty;
		ItemDescription = string.Empty;
		consumeList.alpha = 1;
		materialList.alpha = 0;
		inkList.alpha = 0;
		listInk.Deselect(false);
		listMaterial.Deselect(false);
		listItem.Select(0, false);
		NullItem = items.Count == 0;
	}

	public void OnSelectMaterialList() {
		ItemName = string.Empty;
		ItemIcon = string.Empty;
		ItemDescription = string.Empty;
		consumeList.alpha = 0;
		inkList.alpha = 0;
		listInk.Deselect(false);
		materialList.alpha = 1;
		listItem.Deselect(false);
		listMaterial.Select();
		NullItem = materials.Count == 0;
	}

	public void OnSelectInkList() {
		ItemName = string.Empty;
		ItemIcon = string.Empty;
		ItemDescription = string.Empty;
		consumeList.alpha = 0;
		materialList.alpha = 0;
		inkList.alpha = 1;
		listItem.Deselect(false);
		listMaterial.Deselect(false);
		listInk.Select();
		NullItem = inks.Count == 0;
	}

	/// <summary>
	/// Scans every EnemyView in the scene and returns true as soon as one reports its InCombat
	/// value as true.
	/// </summary>
	bool IsInCombat() {
		var enemies = FindObjectsOfType<EnemyView>();
		foreach (var item in enemies) {
			if (item != null && item.InCombat != null && item.InCombat.Value) {
				Logger.Log("ALEX_LOG_COMBAT_SAVE: UI inventory :" + item.name);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Undoes the unsubscribe done by the teleport branch of OnConfirmUse.
	/// </summary>
	public void HideTelePopup() {
		listItem.Select();
		GM.UI.OnBack += OnBack;
	}

	public void ShowFooterGuide() {
		GM.UI.Camp.footer.HideAllFooter();
		GM.UI.Camp.footer.ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
		GM.UI.Camp.footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
		GM.UI.Camp.footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
		GM.UI.Camp.footer.ShowFooterButton(FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGECATEGORY);
	}

	/// <summary>
	/// Does nothing unless the dialog is shown. From EQUIPING or SELECTING it cancels the slot
	/// choice and sets BROWSING, so the BROWSING block below then runs as well and selects the list
	/// a second time.
	/// </summary>
	void OnBack ()
	{
		if (State != UIState.SHOW)
			return;
		if (currentState == ItemListState.EQUIPING || currentState == ItemListState.SELECTING) {
			currentState = ItemListState.BROWSING;
			pallet1.Deselect(true);
			pallet2.Deselect(true);
			listItem.Select();
			GM.UI.AllowBack = true;
			tabs.Enable = true;
		}
		if (currentState == ItemListState.BROWSING) {
			listItem.Select();
			tabs.Enable = true;
		}
	}

	/// <summary>
	/// Each bound setter raises OnPropertyChanged on every assignment, even when the value is
	/// unchanged.
	/// </summary>
	[UIManProperty]
	public string ItemName {
		get { return _itemName; }
		set { 
			_itemName = value;
			OnPropertyChanged();
		}
	}
	string _itemName = string.Empty;

	[UIManProperty]
	public string ItemIcon {
		get { return _itemIcon; }
		set { 
			_itemIcon = value;
			OnPropertyChanged();
		}
	}
	string _itemIcon = string.Empty;

	[UIManProperty]
	public string ItemDescription {
		get { return _itemDescription; }
		set { 
			_itemDescription = value;
			OnPropertyChanged();
		}
	}
	string _itemDescription = string.Empty;

	[UIManProperty]
	public bool NullItem {
		get { return _nullItem; }
		set {
			_nullItem = value;
			OnPropertyChanged();
		}
	}

	private enum ItemListState
	{
		BROWSING, SELECTING, EQUIPING
	}

	/// <summary>
	/// These lists are the bound sources for the three tab lists; OnShow and LoadItems refill them.
	/// </summary>
	public ObservableList<ItemDataModel> items = new ObservableList<ItemDataModel>();
	public ObservableList<MaterialItemData> materials = new ObservableList<MaterialItemData>();
	public ObservableList<InkModel> inks = new ObservableList<InkModel>();
}

/// <summary>
/// A row in an item list passes its events to whichever of the inventory, storage or history
/// controllers are set; if several are set, each one receives them. Clicks go only to inventory and
/// storage, and selection also swaps the two optional highlight objects.
/// </summary>
public class UIItemModule : UIManModule<ItemDataModel> {
	public UIInventory controller;
	public UIHistory historyController;
	public UIStorage storageController;
	public GameObject activeOnSelected;
	public GameObject deactiveOnSelected;
	bool selecting = false;

	public void OnClick() {
		if (controller != null) {
			controller.OnClickItem(DataInstance);
		}
		if (storageController != null) {
			storageController.OnClickItem(DataInstance);
		}
	}

	public void OnSelect() {
		selecting = true;
		if (controller != null) {
			controller.OnSelectItem(DataInstance);
		}
		if (storageController != null) {
			storageController.OnSelectItem(DataInstance);
		}
		if (historyController != null) {
			historyController.OnSelectButton(DataInstance);
		}
		if (activeOnSelected != null) {
			activeOnSelected.SetActive(true);
		}
		if (deactiveOnSelected != null) {
			deactiveOnSelected.SetActive(false);
		}
	}

	public void OnDeselect() {
		selecting = false;
		if (activeOnSelected != null) {
			activeOnSelected.SetActive(false);
		}
		if (deactiveOnSelected != null) {
			deactiveOnSelected.SetActive(true);
		}
	}
}

/// <summary>
/// The click requires controller to be set. Select and deselect swap Icon between the highlight and
/// normal names held in the slot's current copy.
/// </summary>
public class UIItemSlotModule : UIManModule<ItemDataModel>,
ISelectHandler, IDeselectHandler {
	public UIInventory controller;
	public int slot;

	public void OnClick() {
		controller.OnClickSlot(this);
	}

	public void OnSelect(BaseEventData eventData) {
		DataInstance.Icon = DataInstance.IconHighlight;
	}

	public void OnDeselect(BaseEventData eventData) {
		DataInstance.Icon = DataInstance.IconNormal;

	}
}

/// <summary>
/// Clicks reach only the storage controller, while selection updates both the inventory and the
/// storage controllers and swaps the highlight objects.
/// </summary>
public class UIMaterialModule : UIManModule<MaterialItemData>,
ISelectHandler, IDeselectHandler {
	public UIInventory controller;
	public UIStorage storageController;
	public GameObject activeOnSelected;
	public GameObject deactiveOnSelected;
	bool selecting = false;

	public void OnClick() {
		if (storageController != null) {
			storageController.OnClickMaterial(DataInstance);
		}
	}

	public void OnSelect(BaseEventData eventData) {
		selecting = true;
		if (controller != null) {
			controller.OnSelectMaterial(DataInstance);
		}
		if (storageController != null) {
			storageController.OnSelectMaterial(DataInstance);
		}
		if (activeOnSelected != null) {
			activeOnSelected.SetActive(true);
		}
		if (deactiveOnSelected != null) {
			deactiveOnSelected.SetActive(false);
		}
	}

	public void OnDeselect(BaseEventData eventData) {
		selecting = false;
		if (activeOnSelected != null) {
			activeOnSelected.SetActive(false);
		}
		if (deactiveOnSelected != null) {
			deactiveOnSelected.SetActive(true);
		}
	}
}
