/*
 * Moves items and materials between storage and the player's inventory. InStoragePanel sets the
 * direction: true lists storage contents and moves them to the inventory, and false lists
 * inventory contents and moves them to storage. Square flips the direction. Tab 0 shows items and
 * tab 1 shows materials, each with its own list, scrollbar and data collection. Selecting an entry
 * sets an amount limit that Left and Right count within, and confirming opens a yes/no popup whose
 * yes performs the move and rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;
using ObreBex;
using ObreBex.MVVM;

public class UIStorage : UIManDialog
{
	public ObservableList<ItemDataModel> items = new ObservableList<ItemDataModel>();
	public ObservableList<MaterialItemData> materials = new ObservableList<MaterialItemData>();
	public ListInputController listItem;
	public ListInputController listMaterial;
	public TabInputController tabs;
	public CanvasGroup materialList;
    public CanvasGroup itemList;
    public Scrollbar[] scrollbars;
    public GameObject titleStorage;
    public GameObject titleItem;
    /// <summary>
    /// True while list navigation and the Square switch are allowed; false while a popup is open.
    /// </summary>
    public bool browsing = true;
	/// <summary>
	/// Upper bound set by the destination's room: inventory room below MaxOwn, or storage room
	/// below 999.
	/// </summary>
	private int selectableNum = 999;
	/// <summary>
	/// Amount held by the selected entry in the shown list; selectedNum cannot go above it.
	/// </summary>
	private int availableAmount = 999;
	private ItemDataModel selectedItem;
	private MaterialItemData selectedMaterial;
	/// <summary>
	/// Amount chosen for the next move, kept between 0 and the smaller of availableAmount and
	/// selectableNum.
	/// </summary>
	private int selectedNum = 0;
    private int maxOwn = 0;
	private string _itemIcon = string.Empty;
	[ObreBex.UIManProperty]
	public string ItemIcon {
		get {
			return _itemIcon;
		}
		set {
			_itemIcon = value;
			OnPropertyChanged ();
		}
	}
	private string _itemDescription = string.Empty;
	[ObreBex.UIManProperty]
	public string ItemDescription {
		get {
			return _itemDescription;
		}
		set {
			_itemDescription = value;
			OnPropertyChanged ();
		}
	}
	private string _itemName = string.Empty;
	[ObreBex.UIManProperty]
	public string ItemName {
		get {
			return _itemName;
		}
		set {
			_itemName = value;
			OnPropertyChanged ();
		}
	}
	private string _panelName = string.Empty;
	[ObreBex.UIManProperty]
	public string PanelName {
		get {
			return _panelName;
		}
		set {
			_panelName = value;
			OnPropertyChanged ();
		}
	}
	private bool _inStoragePanel = false;
	[ObreBex.UIManProperty]
	public bool InStoragePanel {
		get {
			return _inStoragePanel;
		}
		set {
			_inStoragePanel = value;
			OnPropertyChanged ();
		}
	}
    public static bool IsShow = false;
	public override void OnShow (params object[] args)
	{
		base.OnShow (args);
        selectedNum = 0;
        maxOwn = 0;
		selectableNum = 999;
		availableAmount = 999;
		// Each showing starts on the storage panel with the item list.
		InStoragePanel = true;
		RefreshItemList ();
		RefreshMaterialList ();
		OnSelectItemList ();
		ItemName = string.Empty;
		ItemIcon = "null";
		ItemDescription = string.Empty;
        titleStorage.SetActive(true);
        titleItem.SetActive(false);
        GM.UI.Camp.ShowStats = false;
		ShowFooterGuide ();
	}
	public void ShowFooterGuide()
	{
        GM.UI.Camp.footer.HideAllFooter();
        GM.UI.Camp.footer.ShowFooterButton (FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        GM.UI.Camp.footer.ShowFooterButton (FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        GM.UI.Camp.footer.ShowFooterButton (FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
        GM.UI.Camp.footer.ShowFooterButton (FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGECATEGORY);
        if (InStoragePanel) {
            GM.UI.Camp.footer.ShowFooterButton (FooterButtons.SQUARE, LocalizeKey.FOOTER_ITEMLIST);
		} else {
            GM.UI.Camp.footer.ShowFooterButton (FooterButtons.SQUARE, LocalizeKey.FOOTER_STORAGELIST);
		}
	}
	#region UIMan override methods
	public override void OnShowComplete ()
	{
		base.OnShowComplete ();
        tabs.Select(0);
        // Scrollbars are indexed by tab number, so this resets the item tab's scrollbar.
        scrollbars[tabs.Selected].value = 1f;
	}
	public override void OnHide ()
	{
		base.OnHide ();
		tabs.Enable = false;
	}

	public override void OnHideComplete ()
	{
		base.OnHideComplete ();
        IsShow = false;
		tabs.Enable = false;
	}
	#endregion

	#region ItemList
	void RefreshItemList()
	{
        ItemName = string.Empty;
        ItemIcon = "null";
        ItemDescription = string.Empty;
		items.Clear ();
		if (InStoragePanel) {
			// Entries with an amount of zero or less are left out, and so are items without a
			// master record.
			var storageItems = GM.Service<ItemService> ().GetAllStorageItem ();
			foreach (var userItem in storageItems) {
				if (userItem.Amount <= 0) {
					continue;
				}
				MasterItem msItem = GM.Service<ItemService> ().GetMasterItem (userItem.Id);
				if (msItem != null) {
					// Storage entries carry MaxOwn for the inventory-room limit in OnSelectItem;
					// inventory entries carry equip slots instead and count as equipped when any
					// slot is set.
					ItemDataModel itemVM = new ItemDataModel () {
						Id = userItem.Id,
						Icon = msItem.Icon,
						Name = GM.Service<MessageService> ().GetCommonMessageValueById (msItem.Name),
						Amount = userItem.Amount,
						Description = GM.Service<MessageService> ().GetCommonMessageValueById (msItem.Description),
                        MaxOwn = msItem.MaxOwn
                    };
					items.Add (itemVM);
				}
			}
		} else {
			var userItems = GM.Service<ItemService> ().GetAllUserItem ();
			foreach (var userItem in userItems) {
				if (userItem.Amount <= 0) {
					continue;
				}
				MasterItem msItem = GM.Service<ItemService> ().GetMasterItem (userItem.Id);
				if (msItem != null) {
					ItemDataModel itemVM = new ItemDataModel () {
						Id = userItem.Id,
						Icon = msItem.Icon,
						Name = GM.Service<MessageService> ().GetCommonMessageValueById (msItem.Name),
						Amount = userItem.Amount,
						Description = GM.Service<MessageService> ().GetCommonMessageValueById (msItem.Description),
						Slot = userItem.EquipSlot,
						Equipt = userItem.EquipSlot.Count > 0
					};
					items.Add (itemVM);
				}
			}
		}
	}

	void RefreshMaterialList()
	{
        ItemName = string.Empty;
        ItemIcon = "null";
        ItemDescription = string.Empty;
        materials.Clear ();
		if (InStoragePanel) {
			var userMaterials = GM.Service<MaterialService> ().GetAllStorageMaterial ();
			foreach (var userMaterial in userMaterials) {
				if (userMaterial.Amount <= 0) {
					continue;
				}

				MasterMaterial msMaterial = GM.Service<MaterialService> ().GetMaterial (userMaterial.Id);
				// As with items, only storage-side materials get MaxOwn, which is the value
				// OnSelectMaterial needs on that panel.
				MaterialItemData materialItemData = new MaterialItemData () {
					Id = userMaterial.Id,
					Icon = msMaterial.Icon,
					Amount = userMaterial.Amount,
					Name = GM.Service<MessageService> ().GetCommonMessageValueById (msMaterial.Name),
					Description = GM.Service<MessageService> ().GetCommonMessageValueById (msMaterial.Description),
                    MaxOwn = msMaterial.MaxOwn
				};
				materials.Add (materialItemData);
			}
		} else {
			var userMaterials = GM.Service<MaterialService> ().GetAllUserMaterial ();
			foreach (var userMaterial in userMaterials) {
				if (userMaterial.Amount <= 0) {
					continue;
				}

				MasterMaterial msMaterial = GM.Service<MaterialService> ().GetMaterial (userMaterial.Id);
				MaterialItemData materialItemData = new MaterialItemData () {
					Id = userMaterial.Id,
					Icon = msMaterial.Icon,
					Amount = userMaterial.Amount,
					Name = GM.Service<MessageService> ().GetCommonMessageValueById (msMaterial.Name),
					Description = GM.Service<MessageService> ().GetCommonMessageValueById (msMaterial.Description)
				};
				materials.Add (materialItemData);
			}
		}
	}
    void Update()
    {
        if (State == UIState.SHOW) {
            // After switching, focus goes to whichever list canvas is visible.
            if (browsing && GM.Controller.UIActions.Square.WasPressed) {
                SwitchPanel ();
                if (itemList.alpha == 1f) {
                    listMaterial.Deselect ();
                    listItem.Select ();
                } else if (materialList.alpha == 1f) {
                    listItem.Deselect ();
                    listMaterial.Select ();
                }
            }
            if (tabs.Enable) {
                // Left lowers the amount down to 0; IsHold lets the change repeat every frame
                // while the direction is held.
                if (GM.Controller.UIActions.Left.WasPressed || GM.Controller.IsHold (UIInput.InputEnum.Left)) {
                    if (selectedNum > 0) {
                        selectedNum--;
                        GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
                        // At most one of selectedItem and selectedMaterial is set, since each
                        // select handler clears the other.
                        if (selectedItem != null) {
                            selectedItem.SelectedNum = selectedNum;
                        }
                        if (selectedMaterial != null) {
                            selectedMaterial.SelectedNum = selectedNum;
                        }
                    }
                }else if (GM.Controller.UIActions.Right.WasPressed || GM.Controller.IsHold (UIInput.InputEnum.Right)) {
                    // Example: storage shows 10 of an item, MaxOwn is 99 and the inventory holds
                    // 95, so selectableNum is 4 and Right stops at 4.
                    if(selectedNum < availableAmount && selectedNum < selectableNum){
                        selectedNum++;
                        GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
                        if (selectedItem != null) {
                            selectedItem.SelectedNum = selectedNum;
                        }
                        if (selectedMaterial != null) {
                            selectedMaterial.SelectedNum = selectedNum;
                        }
                    }else if(selectableNum == 0){
                        // When the destination has no room at all, Right instead locks navigation
                        // and shows an inventory-full popup, and OnInventoryFullCallback undoes
                        // the lock.
                        browsing = false;
                        listItem.Deselect();
                        listMaterial.Deselect();
                        tabs.Enable = false;
                        UIManExt.ShowLocalizePopup (UIMan.Instance, string.Empty, LocalizeKey.TXT_INVENTORYFULL, "OK", OnInventoryFullCallback);
                    }
                }
            }
        }
    }
    void OnInventoryFullCallback(params object[] args)
    {
        browsing = true;
        // Focus returns to the list of the current tab.
        if (tabs.Selected == 0) {
            listItem.Select ();
        } else {
            listMaterial.Select ();
        }
        tabs.Enable = true;
    }

	public void OnSelectMaterial(MaterialItemData matData)
	{
		// Switching from an item to a material clears the item's shown count and drops the item
		// selection.
		if (selectedItem != null) {
			selectedItem.SelectedNum = 0;
			selectedItem = null;
		}
		if (selectedMaterial != null) {
			// The previous material's shown count is reset, and the new one starts at zero.
			selectedMaterial.SelectedNum = 0;
		}
		selectedMaterial = matData;
		ItemName = matData.Name;
		ItemIcon = matData.Icon;
		ItemDescription = matData.Description;
		selectedNum = 0;
		availableAmount = matData.Amount;
		if (InStoragePanel) {
			// In the storage panel the limit is inventory room: MaxOwn minus the amount the player
			// already holds.
			selectableNum = matData.MaxOwn - GM.Service<MaterialService>().GetUserMaterial(matData.Id).Amount;
		} else {
			int max = 0;
			var userMat = GM.Service<MaterialService> ().GetUserStorageMaterial (matData.Id);
			if (userMat != null) {
				max = userMat.Amount;
			}
			// In the inventory panel the limit is storage room below 999. A stored amount of 990
			// leaves 9, and no stored record leaves 999.
			selectableNum = 999 - max;
		}
	}

	public void OnSelectItem(ItemDataModel itemData)
	{
		if (selectedMaterial != null) {
			selectedMaterial.SelectedNum = 0;
			selectedMaterial = null;
		}
		if (selectedItem != null) {
			selectedItem.SelectedNum = 0;
		}
		selectedItem = itemData;
		selectedMaterial = null;
		ItemName = itemData.Name;
		ItemIcon = itemData.Icon;
		ItemDescription = itemData.Description;
		selectedNum = 0;
		availableAmount = itemData.Amount;
		if (InStoragePanel) {
			selectableNum = itemData.MaxOwn - GM.Service<ItemService>().GetUserItem(itemData.Id).Amount;
		} else {
			int max = 0;
			var userMat = GM.Service<ItemService> ().GetUserStorageItem (itemData.Id);
			if (userMat != null) {
				max = userMat.Amount;
			}
			selectableNum = 999 - max;
		}
	}

	public void OnClickItem(ItemDataModel itemData){
		// Nothing happens until at least one unit is chosen.
		if (selectedNum == 0) {
			return;
		}
		listItem.Deselect();
		browsing = false;
		tabs.Enable = false;
		// The message names the destination: the inventory from the storage panel, or storage from
		// the inventory panel.
		var msgId = LocalizeKey.TXT_ADDITEMTOINVENTORY;
		if (!InStoragePanel) {
			msgId = LocalizeKey.TXT_ADDITEMTOSTORAGE;
		}
        UIManExt.ShowLocalizePopup (UIMan.Instance, string.Empty, msgId, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO, OnYes, OnNo);
    }

    public void OnClickMaterial(MaterialItemData materialData){
		if (selectedNum == 0) {
			return;
		}
		listMaterial.Deselect ();
		browsing = false;
		tabs.Enable = false;
		var msgId = LocalizeKey.TXT_ADDITEMTOINVENTORY;
		if (!InStoragePanel) {
			msgId = LocalizeKey.TXT_ADDITEMTOSTORAGE;
		}
		UIManExt.ShowLocalizePopup (UIMan.Instance, string.Empty, msgId, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO, OnYes, OnNo);
    }

    void OnYes(params object[] args){
        // Tab 0 moves selectedItem and tab 1 moves selectedMaterial, selectedNum units each, in
        // the direction set by InStoragePanel.
        if (tabs.Selected == 0) {
            if (InStoragePanel) {
                GM.Service<ItemService>().MoveItemToInventory (selectedItem.Id, selectedNum);
            } else {
                GM.Service<ItemService>().MoveItemToStorage (selectedItem.Id, selectedNum);
            }
            // The list is rebuilt from the services so the new amounts show, then focus is put
            // back.
            RefreshItemList ();
            listItem.Select ();
        } else {

            if (InStoragePanel) {
                GM.Service<MaterialService>().MoveMaterialToInventory(selectedMaterial.Id, selectedNum);
            } else {
                GM.Service<MaterialService>().MoveMaterialToStorage(selectedMaterial.Id, selectedNum);
            }
            RefreshMaterialList ();
            listMaterial.Select ();
        }
        browsing = true;
        tabs.Enable = true;
	}

	void OnNo(params object[] args)
	{
        // No changes nothing; it only restores focus and input.
        if (tabs.Selected == 0) {
            listItem.Select ();
        } else {
            listMaterial.Select ();
        }
        browsing = true;
        tabs.Enable = true;
	}

	public void OnSelectItemList()
	{
        ItemName = string.Empty;
        ItemIcon = string.Empty;
        ItemDescription = string.Empty;
		// Update reads these alpha values to tell which list is shown.
		itemList.alpha = 1f;
		materialList.alpha = 0f;
		listMaterial.Deselect(false);
		listItem.Deselect(true);
        listItem.Select();
        // Re-enables tabs; OnShow relies on this because it calls this handler.
        tabs.Enable = true;
	}

	public void OnSelectMaterialList()
	{
        ItemName = string.Empty;
        ItemIcon = string.Empty;
        ItemDescription = string.Empty;
        itemList.alpha = 0f;
		materialList.alpha = 1f;
		listItem.Deselect();
        listMaterial.Deselect(true);
        listMaterial.Select();
	}
    public void SwitchPanel()
    {
        ItemName = string.Empty;
        ItemIcon = string.Empty;
        ItemDescription = string.Empty;
        // Flips the direction, then rebuilds both lists from the other side.
        InStoragePanel = !InStoragePanel;
		RefreshItemList ();
		RefreshMaterialList ();
        if (InStoragePanel) {
            // The Square hint names the panel that a press would open next.
            GM.UI.Camp.footer.UpdateButtonFooterText(FooterButtons.SQUARE, LocalizeKey.FOOTER_ITEMLIST);
            titleStorage.SetActive(true);
            titleItem.SetActive(false);
        } else {
            GM.UI.Camp.footer.UpdateButtonFooterText(FooterButtons.SQUARE, LocalizeKey.FOOTER_STORAGELIST);
            titleStorage.SetActive(false);
            titleItem.SetActive(true);
        }
        // Scroll position and focus are reset for the current tab after the rebuild.
        scrollbars[tabs.Selected].value = 1f;
        if (tabs.Selected == 0) {
            listItem.Select ();
        } else {
            listMaterial.Select ();
        }
    }
	#endregion
}
