/*
 * Runs the buy screen of an NPC shop: the player picks a quantity for one row and then confirms
 * the purchase. OnShow reads the shop id from its arguments, builds the item list with
 * OnButtonItem_Click and sets up the shared UIShop frame; the tab handlers rebuild the list for
 * items or materials. While a row is focused and canAdd is set, Update polls left and right input
 * to step that row's AmountChoice, and OnItemFocus redraws the bound detail panel. OnItemClick
 * opens a confirm popup; OnYes takes the gold, records the purchase and rebuilds the list, and
 * CompleteBuy restores input.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

using ObreBex;
using ObreBex.MVVM;

public class UIBuyItem : UIManDialog
{
	/// <summary>
	/// Rows bound to the list view; each tab handler clears and refills it.
	/// </summary>
	public ObservableList<ShopItemModel> items = new ObservableList<ShopItemModel>();
	public ListInputController listItemCtr;
	public TabInputController tabController;

	/// <summary>
	/// Minimum seconds between quantity steps while a direction is held, compared against
	/// Time.unscaledTime, so Time.timeScale does not affect it.
	/// </summary>
	public float timeAdd = 0.1f;
	/// <summary>
	/// Text color for rows whose shop stock is zero; rows with stock use white.
	/// </summary>
	public Color clFull;

	/// <summary>
	/// Unscaled time of the last quantity step. With timeAdd at 0.1 and a step at 5.00, holding
	/// Right steps again only once unscaledTime passes 5.10.
	/// </summary>
	private float timeAddBefore;

	/// <summary>
	/// Row last passed to OnItemFocus. Update edits its AmountChoice, and OnItemFocus compares its
	/// Id against the next row's Id to decide whether to reset that row's quantity.
	/// </summary>
	private ShopItemModel itemSelect;
	/// <summary>
	/// Cleared while a confirm or not-enough-gold popup is open, so Update ignores held directions;
	/// OnOK and CompleteBuy set it again.
	/// </summary>
	private bool canAdd;

	private string _icon = string.Empty;
	/// <summary>
	/// Each bindable property raises OnPropertyChanged in its setter so the bound detail panel
	/// redraws on assignment.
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

	private string _amount = string.Empty;
	[UIManProperty]
    public string Amount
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
	/// Quantity times unit price for the focused row. OnYes deducts this value, so it has to be
	/// current when the purchase is confirmed.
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

	/// <summary>
	/// Shop id taken from OnShow; both list builders and OnYes use it to look up the shop's
	/// entries.
	/// </summary>
	string idShop;

	string notifyBuySuccess;
	string notifyFullItem;
	string notifyNotEnoughGold;
	/// <summary>
	/// Localized popup text. OnItemClick formats notifyBuy with the quantity, the name and the
	/// total price as arguments 0, 1 and 2.
	/// </summary>
	string notifyBuy;

	UIShop uiShop; 

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

		Icon = string.Empty;
		Name = string.Empty;
		Description = string.Empty;
		Amount = string.Empty;
		SumPrice = 0;
		// OnBack removes itself when it runs, so this subscription handles a single back event per
		// show.
		GM.UI.OnBack += OnBack;
		// args[0] must carry the shop id, and it is read before OnButtonItem_Click because that
		// method needs it.
		idShop = args[0].ToString();		
		listItemCtr.Refresh();
		OnButtonItem_Click();
		canAdd = true;
		tabController.Enable = true;
		tabController.Sort();
		tabController.Select(0);
		// UIShop is the host frame. OnHideComplete undoes these flags through this reference, so
		// it has to be set here before the dialog hides.
		uiShop = UIMan.Instance.GetHandler<UIShop>();
		uiShop.IsShowBackground = true;
		uiShop.IsShowGold = true;
		uiShop.SetTitle("BUY SHOP");
	}
	public override void OnShowComplete()
    {
        base.OnShowComplete();
		// The texts are loaded only after the show transition finishes; OnItemClick formats
		// notifyBuy, so a click has to come after this point.
		notifyBuySuccess =GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_PURCHASECOMPLETE);		
		notifyBuy = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_PURCHASE_ITEM);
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

	/// <summary>
	/// Unsubscribes itself. OnItemClick also unsubscribes and CompleteBuy subscribes again, so a
	/// back press during the confirm popup never reaches this handler.
	/// </summary>
	void OnBack()
	{
		GM.UI.OnBack -= OnBack;
	}

	void Update()
	{
		// Quantity input applies only while the dialog is shown, a row is selected, no popup
		// blocks it, the row is not sold out and the list has focus.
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

				// The left arrow hides at zero and the right arrow hides once the choice equals
				// the shop's stock.
				itemSelect.ShowArrowLeft = true;
				itemSelect.ShowArrowRight = true;

				if(itemSelect.AmountChoice == 0)
				{
					itemSelect.ShowArrowLeft = false;
				}

				if(itemSelect.AmountChoice == itemSelect.AmountShop)
				{
					itemSelect.ShowArrowRight = false;
				}

				// Decrement stops at zero; the step time is recorded only when the choice actually
				// changes.
				if(GM.Controller.UIActions.Left.IsPressed && Time.unscaledTime - timeAddBefore > timeAdd)
				{
					if(itemSelect.AmountChoice <= 0)
					{						
						return;
					}
					itemSelect.AmountChoice -= 1;
                    GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
                    OnItemFocus(itemSelect);

					timeAddBefore = Time.unscaledTime;
					itemSelect.BuyInfo = itemSelect.AmountChoice.ToString();
				}
				else if(GM.Controller.UIActions.Right.IsPressed && Time.unscaledTime - timeAddBefore > timeAdd)
				{
					// The increment checks run in this order: shop stock, ownership cap, then
					// gold. Any failed check returns without changing the choice or the step time.
					if(itemSelect.AmountChoice + 1 > itemSelect.AmountShop)
					{
						OnItemFocus(itemSelect, true);
						return;
					}
					// Ownership cap: with AmountPlayer 8 and AmountMax 10 the choice can reach 2;
					// at 2 the sum 2 + 8 >= 10 blocks another step.
					if(itemSelect.AmountChoice + itemSelect.AmountPlayer >= itemSelect.AmountMax)
					{						
						return;
					}
					// Gold check uses the total after the step: at Price 50, choice 2 and
					// UserMoney 120, (2+1)*50 = 150 > 120, so the popup opens, tabs and the list
					// lose input and canAdd stays false until OnOK.
					if((itemSelect.AmountChoice + 1) * itemSelect.Price > uiShop.UserMoney)
					{
						OnItemFocus(itemSelect, true);
						UIMan.Instance.ShowLocalizePopup(string.Empty, LocalizeKey.TXT_NOTENOUGHGOLD, "OK", OnOK);
						this.tabController.Enable = false;
						canAdd = false;
						listItemCtr.Deselect(false);
						return;
					}
					itemSelect.AmountChoice += 1;
					GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
					itemSelect.BuyInfo = itemSelect.AmountChoice.ToString();
					// After the step, OnItemFocus gets max set when the ownership cap is now
					// reached exactly, or, for a material row, when the next step would go past
					// the shop stock.
					if(itemSelect.AmountChoice + itemSelect.AmountPlayer == itemSelect.AmountMax)
					{
						OnItemFocus(itemSelect, true);
					}
					else if(!itemSelect.IsItem && itemSelect.AmountChoice + 1 > itemSelect.AmountShop)
					{
						OnItemFocus(itemSelect, true);
					}
					else
					{
						OnItemFocus(itemSelect);
					}

					timeAddBefore = Time.unscaledTime;
				}
			}
		}		
	}

	/// <summary>
	/// Closes the not-enough-gold popup: puts the list selection back and re-enables quantity input
	/// and tabs.
	/// </summary>
	void OnOK(params object[] args)
	{		
		listItemCtr.Select();
		canAdd = true;
		tabController.Enable = true;
	}

	/// <summary>
	/// Rebuilds the list from the shop's entries of Type 0. Entries whose master item is not found
	/// are skipped, and AmountPlayer is 0 when the player owns none. Item rows leave SoldOut unset,
	/// so Update's sold-out check applies only to material rows. With autoSelect false, as after a
	/// purchase, the cursor and detail panel are left alone.
	/// </summary>
	public void OnButtonItem_Click(bool autoSelect = true)
	{
		Icon = string.Empty;
		Description = string.Empty;
		Name = string.Empty;
		Amount = string.Empty;
		SumPrice = 0;
		items.Clear();
		MasterNPCShop npcShop = GM.Service<NPCShopService>().GetNPCShop(idShop);
		for(int i = 0; i < npcShop.ListItem.Count; i++)
		{
			ItemShopData itemShop = GM.Service<NPCShopService>().GetItemShop(npcShop.ListItem[i]);
			if(itemShop.Type == 0)
			{
				MasterItem masterItem = GM.Service<ItemService>().GetMasterItem(itemShop.IDItem);
				UserItem userItem = GM.Service<ItemService>().GetUserItem(itemShop.IDItem);
				if(masterItem != null)
				{
					items.Add(new ShopItemModel{
						Id = masterItem.Id,
						Icon = masterItem.Icon,
						Name = GM.Service<MessageService>().GetCommonMessageValueById(masterItem.Name),
						Price = masterItem.BuyPrice,
						Description = GM.Service<MessageService>().GetCommonMessageValueById(masterItem.Description),
						AmountChoice = 0,
						AmountShop = itemShop.Amount,
						AmountPlayer = userItem != null ? userItem.Amount : 0,
						AmountMax = masterItem.MaxOwn,
						IsItem = true,	
						ColorText = itemShop.Amount > 0 ? Color.white : clFull
					});
				}
			}
		}	
		listItemCtr.Refresh(false);	
        if(autoSelect)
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
	/// Same rebuild for Type 1 entries through the material service. SoldOut is set when the shop
	/// stock is 0, and IsItem keeps its default so OnYes routes these rows to the material service.
	/// </summary>
	public void OnButtonMaterial_Click(bool autoSelect = true)
	{
		Icon = string.Empty;
		Description = string.Empty;
		Name = string.Empty;
		Amount = string.Empty;
		SumPrice = 0;
		items.Clear();
		MasterNPCShop npcShop = GM.Service<NPCShopService>().GetNPCShop(idShop);
		for(int i = 0; i < npcShop.ListItem.Count; i++)
		{
			ItemShopData itemShop = GM.Service<NPCShopService>().GetItemShop(npcShop.ListItem[i]);
			if(itemShop.Type == 1)
			{
				MasterMaterial masterMaterial = GM.Service<MaterialService>().GetMaterial(itemShop.IDItem);
				UserMaterial userMaterial = GM.Service<MaterialService>().GetUserMaterial(itemShop.IDItem);
				if(masterMaterial != null)
				{
					items.Add(new ShopItemModel{
						Id = masterMaterial.Id,
						Icon = masterMaterial.Icon,
						Name = GM.Service<MessageService>().GetCommonMessageValueById(masterMaterial.Name),
						Price = masterMaterial.BuyPrice,
						Description = GM.Service<MessageService>().GetCommonMessageValueById(masterMaterial.Description),
						AmountChoice = 0,
						AmountShop = itemShop.Amount,
						AmountPlayer = userMaterial != null ? userMaterial.Amount : 0,
						AmountMax = masterMaterial.MaxOwn,
						SoldOut = itemShop.Amount == 0 ? true : false,	
						ColorText = itemShop.Amount > 0 ? Color.white : clFull		
					});
				}
			}
		}

		listItemCtr.Refresh(false);	
        if(autoSelect)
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
	/// A null row clears the panel, and a row with a null Id is ignored. When the Id differs from
	/// the previous row, the new row's quantity resets to 0, so moving the cursor drops an
	/// unconfirmed choice. Example: choice 3 at price 40 shows Amount "3" and SumPrice 120.
	/// </summary>
	public void OnItemFocus(ShopItemModel item, bool max = false)
	{
		if(item == null)
		{
			Icon = string.Empty;
			Name = string.Empty;
			Description = string.Empty;
			Amount = string.Empty;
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
		Amount = item.AmountChoice + string.Empty;
		SumPrice = item.AmountChoice * item.Price;
		itemSelect.BuyInfo = itemSelect.AmountChoice.ToString();
		itemSelect.IsFocus = true;
	}

	/// <summary>
	/// Needs OnItemFocus to have run first, because itemSelect is used without a check.
	/// </summary>
	public void OnItemLostFocus()
	{
		itemSelect.IsFocus = false;
	}

	/// <summary>
	/// A zero quantity does nothing. Otherwise the list is deselected and input blocked, and the
	/// popup gets OnYes and CompleteBuy as its two callbacks with the row as the argument OnYes
	/// reads.
	/// </summary>
	public void OnItemClick(ShopItemModel item)
	{
		if(item.AmountChoice == 0)
		{
			return;
		}
		GM.UI.AllowBack = true;
		listItemCtr.Deselect(false);
		canAdd = false;
		string yes = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_YES);
		string no = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_NO);		
		UIMan.Instance.ShowPopup(string.Empty, string.Format(notifyBuy, item.AmountChoice, item.Name, item.AmountChoice * item.Price), yes, no, OnYes, CompleteBuy, item);
		tabController.Enable = false;

		// Detached so a back press cannot act while the popup is up; CompleteBuy attaches it
		// again.
		GM.UI.OnBack -= OnBack;
	}

	/// <summary>
	/// Charges SumPrice, which was computed for this same focused row. The purchase is recorded
	/// against every shop entry whose IDItem matches, then added to the inventory, and the tab is
	/// rebuilt without moving the cursor. The bought model is then refocused at zero so the panel
	/// shows a zero total before the success popup, whose OK runs CompleteBuy.
	/// </summary>
	void OnYes(params object[] param)
	{
		ShopItemModel item = (ShopItemModel)param[0];

		if(item.AmountChoice > 0)
		{
			uiShop.UserMoney -= SumPrice;
			MasterNPCShop npcShop = GM.Service<NPCShopService>().GetNPCShop(idShop);
			for(int i = 0; i < npcShop.ListItem.Count; i++)
			{
				ItemShopData itemShop = GM.Service<NPCShopService>().GetItemShop(npcShop.ListItem[i]);
				if(itemShop.IDItem == item.Id)
				{
					GM.Service<NPCShopService>().BuyItem(itemShop.Id, item.AmountChoice);
				}
			}
			if(item.IsItem)
			{
				GM.Service<ItemService>().BuyItem(item.Id, item.AmountChoice);
				OnButtonItem_Click(false);
			}
			else
			{
				GM.Service<MaterialService>().BuyMaterial(item.Id, item.AmountChoice);
				OnButtonMaterial_Click(false);
			}
			item.AmountChoice = 0;
			OnItemFocus(item);
		}
        GM.Sound.PlayEffect(SoundType.SFX_COIN);
        UIMan.Instance.ShowLocalizePopup(string.Empty, LocalizeKey.TXT_PURCHASECOMPLETE, "OK", CompleteBuy);
    }

	/// <summary>
	/// Runs for both the success OK and the No button: it restores quantity input, back handling
	/// and tabs, and selects the list again unless it is now empty.
	/// </summary>
	void CompleteBuy(params object[] param)
	{
        canAdd = true;
        GM.UI.AllowBack = false;
        GM.UI.OnBack += OnBack;
        if (items.Count == 0)
		{
			listItemCtr.Deselect();
		}
		else
		{
			listItemCtr.Select();
		}	
		tabController.Enable = true;	
		
	}
}
