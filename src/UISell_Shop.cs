/*
 * Runs the sell screen: the player picks how many owned items or materials to sell for gold.
 * OnShow clears the panel, builds the item list, loads the localized texts and sets up the shared
 * UIShop frame; the tabs switch between the item and material lists. Update steps AmountChoice
 * between 0 and AmountPlayer while a direction is held. On confirmation OnYes credits gold, saves
 * the sale to the repurchase service as type 0 for items or type 1 for materials, removes the
 * goods and rebuilds the list, and CompleteSell restores a valid selection.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using ObreBex;
using ObreBex.MVVM;

public class UISell_Shop : UIManDialog
{
	public ObservableList<ShopItemModel> items = new ObservableList<ShopItemModel>();
	public ListInputController listItemCtr;
	public TabInputController tabController;

	/// <summary>
	/// Minimum unscaled seconds between held quantity steps.
	/// </summary>
	public float timeAdd = 0.1f;

	private float timeAddBefore;

	private ShopItemModel itemSelect;
	/// <summary>
	/// Cleared while a popup is open so Update ignores directions.
	/// </summary>
	private bool canAdd;

	private string _icon = string.Empty;
	/// <summary>
	/// The setters raise OnPropertyChanged so the bound panel redraws; Amount here is an int, not
	/// text.
	/// </summary>
	[UIManProperty]
    public string Icon
    {
        get
        {
            return _icon;
        }
        set
        {
            _icon = value;
            this.OnPropertyChanged();
        }
    }

	private string _name = string.Empty;
	[UIManProperty]
	public string Name
	{
		get
		{
			return _name;
		}
		set
		{
			_name = value;
			this.OnPropertyChanged();
		}
	}

	private string _description = string.Empty;
	[UIManProperty]
    public string Description
    {
        get
        {
            return _description;
        }
        set
        {
            _description = value;
            this.OnPropertyChanged();
        }
    }

	private int _amount = 0;
	[UIManProperty]
    public int Amount
    {
        get
        {
            return _amount;
        }
        set
        {
            _amount = value;
            this.OnPropertyChanged();
        }
    }

	/// <summary>
	/// AmountChoice times SellPrice for the focused row; OnYes adds this value to UserMoney.
	/// </summary>
	private int _sumPrice = 0;
	[UIManProperty]
	public int SumPrice
	{
		get
		{
			return _sumPrice;
		}
		set
		{
			_sumPrice = value;
			this.OnPropertyChanged();
		}
	} 

	string notifySaleSuccess;
	string notifySale;

	UIShop uiShop;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

		Icon = string.Empty;
		Description = string.Empty;
		Name = string.Empty;
		Amount = 0;
		SumPrice = 0;
		// OnBack removes itself, so this handles one back event; OnItemClick detaches it and
		// CompleteSell attaches it again.
		GM.UI.OnBack += OnBack;
		OnButtonItem_Click();	
		canAdd = true;
		// Loaded in OnShow, before any click can format notifySale.
		notifySaleSuccess = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_SOLD);		
		notifySale = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_SELLCONFIRM);
		tabController.Enable = true;
		tabController.Sort();
		tabController.Select(0);
		uiShop = UIMan.Instance.GetHandler<UIShop>();
		uiShop.IsShowBackground = true;
		uiShop.IsShowGold = true;
		uiShop.SetTitle("SALE SHOP");
	}

	public override void OnShowComplete()
    {
        base.OnShowComplete();		
    }

	public override void OnHide()
	{
		base.OnHide();
		tabController.Enable = false;
	}

	public override void OnHideComplete()
	{
		base.OnHideComplete();
		uiShop.ShowButtonMenu(true);
		uiShop.IsShowBackground = false;
		uiShop.IsShowGold = false;
		uiShop.ShowTitle = false;
	}

	void OnBack()
	{
		GM.UI.OnBack -= OnBack;
	}

	/// <summary>
	/// Same gating as the other shop screens, but the upper bound is what the player owns: with
	/// AmountPlayer 4 and choice 4 the right arrow hides and Right is ignored.
	/// </summary>
	void Update()
	{
		if(State == UIState.SHOW)
		{
			if(itemSelect != null && canAdd)
			{
				if(itemSelect.SoldOut)
				{
					return;
				}
				if(!listItemCtr.IsFocus)
				{
					return;
				}

				itemSelect.ShowArrowLeft = true;
				itemSelect.ShowArrowRight = true;

				if(itemSelect.AmountChoice == 0)
				{
					itemSelect.ShowArrowLeft = false;
				}

				if(itemSelect.AmountChoice == itemSelect.AmountPlayer)
				{
					itemSelect.ShowArrowRight = false;
				}

				if(GM.Controller.UIActions.Left.IsPressed && Time.unscaledTime - timeAddBefore > timeAdd)
				{
					if(itemSelect.AmountChoice <= 0)
					{						
						return;
					}
					itemSelect.AmountChoice -= 1;
                    GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
                    itemSelect.BuyInfo = itemSelect.AmountChoice.ToString();
					OnItemFocus(itemSelect);

					timeAddBefore = Time.unscaledTime;
				}
				else if(GM.Controller.UIActions.Right.IsPressed && Time.unscaledTime - timeAddBefore > timeAdd)
				{
					if(itemSelect.AmountChoice + 1 > itemSelect.AmountPlayer)
					{
						return;
					}
					itemSelect.AmountChoice += 1;
                    GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
                    itemSelect.BuyInfo = itemSelect.AmountChoice.ToString();
					OnItemFocus(itemSelect);

					timeAddBefore = Time.unscaledTime;
				}
			}
		}		
	}

	/// <summary>
	/// Resets itemSelect before rebuilding, so focusing the first new row does not compare against
	/// a row from the old list. Only owned items with a positive amount and CanSell become rows.
	/// When the list is empty, or autoSelect is false, nothing gets focus and the panel keeps the
	/// values cleared above.
	/// </summary>
	public void OnButtonItem_Click(bool autoSelect = true)
	{
		Icon = string.Empty;
		Description = string.Empty;
		Name = string.Empty;
		Amount = 0;
		SumPrice = 0;
		itemSelect = null;
		items.Clear();
		List<UserItem> userItems = new List<UserItem>();
		userItems = GM.Service<ItemService>().GetAllUserItem();
		for(int i = 0; i < userItems.Count; i++)
		{
			UserItem ui = userItems[i];
			MasterItem item = GM.Service<ItemService>().GetMasterItem(ui.Id);
			if(ui != null && ui.Amount > 0 && item.CanSell)
			{
				items.Add(new ShopItemModel{						
					Id = ui.Id,
					Icon = item.Icon,
					Name = GM.Service<MessageService>().GetCommonMessageValueById(item.Name),
					Price = item.SellPrice,
					Description = GM.Service<MessageService>().GetCommonMessageValueById(item.Description),
					AmountPlayer = ui.Amount,
					IsItem = true
				});
			}			
		}
		listItemCtr.Refresh(false);	
        if(autoSelect && items.Count > 0)
        {
            listItemCtr.Select(0, false);
			if(items.Count > 0)
			{
				OnItemFocus(items[0]);
			}
			else
			{
				OnItemFocus(null);
			}
        }
	}

	/// <summary>
	/// Same rebuild for materials, with IsItem false so OnYes routes the sale to the material
	/// service.
	/// </summary>
	public void OnButtonMaterial_Click(bool autoSelect = true)
	{
		Icon = string.Empty;
		Description = string.Empty;
		Name = string.Empty;
		Amount = 0;
		SumPrice = 0;
		itemSelect = null;
		items.Clear();
		List<UserMaterial> userMaterials = new List<UserMaterial>();
		userMaterials = GM.Service<MaterialService>().GetAllUserMaterial();
		for(int i = 0; i < userMaterials.Count; i++)
		{
			UserMaterial um = userMaterials[i];
			MasterMaterial material = GM.Service<MaterialService>().GetMaterial(um.Id);
			if(um != null && um.Amount > 0 && material.CanSell)
			{
				items.Add(new ShopItemModel{						
					Id = material.Id,
					Icon = material.Icon,
					Name = GM.Service<MessageService>().GetCommonMessageValueById(material.Name),
					Price = material.SellPrice,
					Description = GM.Service<MessageService>().GetCommonMessageValueById(material.Description),
					AmountPlayer = um.Amount,
					IsItem = false
				});
			}
		}
		listItemCtr.Refresh(false);	
        if(autoSelect && items.Count > 0)
        {
            listItemCtr.Select(0, false);
			if(items.Count > 0)
			{
				OnItemFocus(items[0]);
			}
			else
			{
				OnItemFocus(null);
			}
        }
	}

	/// <summary>
	/// A null row clears the panel and a null Id is ignored. Switching to a different Id resets the
	/// new row's quantity to 0. Example: choice 2 at SellPrice 30 shows Amount 2 and SumPrice 60.
	/// </summary>
	public void OnItemFocus(ShopItemModel item)
	{
		if(item == null)
		{
			Icon = string.Empty;
			Description = string.Empty;
			Name = string.Empty;
			Amount = 0;
			SumPrice = 0;
			return;
		}
		if(item.Id == null)
		{
			return;
		}		
		if(itemSelect != null)
		{
			if(itemSelect.Id != item.Id)
			{
				item.AmountChoice = 0;				
			}			
		}	
		itemSelect = item;
		Icon = item.Icon;
		Name = item.Name;
		Description = item.Description;		
		Amount = item.AmountChoice;
		SumPrice = item.AmountChoice * item.Price;
		itemSelect.BuyInfo = itemSelect.AmountChoice.ToString();
		itemSelect.IsFocus = true;
	}

	/// <summary>
	/// Does nothing when no row has been focused yet.
	/// </summary>
	public void OnItemLostFocus()
	{
		if(itemSelect != null)
		{
			itemSelect.IsFocus = false;
		}
	}

	/// <summary>
	/// A zero quantity does nothing. Otherwise back handling, list and tabs are blocked, and
	/// notifySale is filled with the quantity, the name and the total as arguments 0, 1 and 2.
	/// </summary>
	public void OnItemClick(ShopItemModel item)
	{
		if(item.AmountChoice == 0)
		{
			return;
		}
		GM.UI.AllowBack = true;
		GM.UI.OnBack -= OnBack;
		listItemCtr.Deselect(false);
		canAdd = false;
		string yes = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_YES);
		string no = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_NO);		
		UIMan.Instance.ShowPopup(string.Empty, string.Format(notifySale, item.AmountChoice, item.Name, item.AmountChoice * item.Price), yes, no, OnYes, CompleteSell, item);
		tabController.Enable = false;
	}

	/// <summary>
	/// The rebuild sets itemSelect to null, and OnItemFocus on the sold model sets it back. That
	/// model's AmountPlayer drops by the sold quantity: owning 5 and selling 2 leaves 3 with the
	/// choice at 0. The success popup's OK runs CompleteSell.
	/// </summary>
	void OnYes(params object[] param)
	{
		ShopItemModel item = (ShopItemModel)param[0];

		uiShop.UserMoney += SumPrice;
		GM.Service<RepurchaseService>().SaveRePurchase(item.Id, item.AmountChoice, item.IsItem ? 0 : 1);
		if(item.IsItem)
		{
			GM.Service<ItemService>().SaleItem(item.Id, item.AmountChoice);
			OnButtonItem_Click(false);
		}
		else
		{
			GM.Service<MaterialService>().Sale(item.Id, item.AmountChoice);
			OnButtonMaterial_Click(false);
		}
		item.AmountPlayer -= item.AmountChoice;
		item.AmountChoice = 0;
		OnItemFocus(item);
        UIMan.Instance.ShowLocalizePopup(string.Empty, LocalizeKey.TXT_SOLD, "OK", CompleteSell);
	}

	/// <summary>
	/// Runs after the sold popup or the No button. An empty list clears the panel. If the old index
	/// now falls past the end, the selection moves up one: with three rows and index 2 selected,
	/// selling all of that row leaves two rows, so 2 &gt;= 2 and index 1 is selected.
	/// </summary>
	void CompleteSell(params object[] param)
	{
        canAdd = true;
        if (items.Count == 0)
		{			
			listItemCtr.Deselect(false);
			Icon = string.Empty;
			Description = string.Empty;
			Name = string.Empty;
			Amount = 0;
			SumPrice = 0;
		}
		else
		{
			if(listItemCtr.SelectedIndex >= listItemCtr.GetSizeOfList())
			{
				int seledtIndex = listItemCtr.SelectedIndex;
				listItemCtr.Refresh(false);
				seledtIndex--;
				listItemCtr.Select(seledtIndex, false);
			}
			else
			{
				listItemCtr.Select();							
			}
		}	
		// Back handling and tabs come back only here, after the popup is gone.
		GM.UI.AllowBack = false;
		GM.UI.OnBack += OnBack;
		tabController.Enable = true;
	}
}
