/*
 * Runs the buy-back screen for goods the player sold earlier, listing them from the repurchase
 * service. OnShow fills the list with item records, and the two tab handlers rebuild it from
 * records of type 0 or type 1 that have a positive amount. Update steps the focused row's
 * AmountChoice between 0 and AmountShop while left or right is held, and OnItemFocus redraws the
 * bound detail panel. OnItemClick asks for confirmation; OnYes charges SumPrice, takes the goods
 * off the repurchase record, gives them back to the inventory and rebuilds the list, and
 * CompleteRePurchase restores input.
 */
using System.Collections.Generic;

using UnityEngine;

using ObreBex;
using ObreBex.MVVM;

public class UIRePurchase : UIManDialog {
	public ObservableList<ShopItemModel> items = new ObservableList<ShopItemModel>();
	public ListInputController listItemCtr;
	public ListInputController listButtonCtr;

	/// <summary>
	/// Minimum unscaled seconds between held quantity steps, checked against timeAddBefore.
	/// </summary>
	public float timeAdd = 0.1f;
	private float timeAddBefore;

	private ShopItemModel itemSelect;
	/// <summary>
	/// Cleared while the confirm popup is open so Update ignores directions; CompleteRePurchase
	/// sets it again.
	/// </summary>
	private bool canAdd;

	private string _icon = string.Empty;
	/// <summary>
	/// The setters raise OnPropertyChanged so the bound panel redraws.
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
	/// AmountChoice times Price, where Price is the master SellPrice, so buying back costs what the
	/// sale paid; OnYes deducts this value.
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

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

		OnButtonItem_Click();		
		canAdd = true;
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
	}

	/// <summary>
	/// The upper bound here is AmountShop, the amount left on the repurchase record: with
	/// AmountShop 3 and choice 3, Right does nothing. Left stops at zero.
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
				if(GM.Controller.UIActions.Left.IsPressed && Time.unscaledTime - timeAddBefore > timeAdd)
				{
					if(itemSelect.AmountChoice <= 0)
					{						
						return;
					}
					itemSelect.AmountChoice -= 1;
					OnItemFocus(itemSelect);

					timeAddBefore = Time.unscaledTime;
				}
				else if(GM.Controller.UIActions.Right.IsPressed && Time.unscaledTime - timeAddBefore > timeAdd)
				{
					if(itemSelect.AmountChoice + 1 > itemSelect.AmountShop)
					{
						return;
					}
					itemSelect.AmountChoice += 1;
					// OnItemFocus gets max set once the choice reaches the whole record.
					if(itemSelect.AmountChoice == itemSelect.AmountShop)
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
	/// Only item records with a positive amount become rows. Their price comes from SellPrice and
	/// AmountChoice keeps its default.
	/// </summary>
	public void OnButtonItem_Click()
	{
		items.Clear();
		List<UserRepurchase> userRepurchases = new List<UserRepurchase>();
		userRepurchases = GM.Service<RepurchaseService>().GetAllRepurchase();
		for(int i = 0; i < userRepurchases.Count; i++)
		{
			UserRepurchase ur = userRepurchases[i];
			if(ur.Type == 0)
			{
				MasterItem item = GM.Service<ItemService>().GetMasterItem(ur.Id);
				if(ur != null && ur.Amount > 0)
				{
					items.Add(new ShopItemModel{						
						Id = ur.Id,
						Icon = item.Icon,
						Name = GM.Service<MessageService>().GetCommonMessageValueById(item.Name),
						Price = item.SellPrice,
						Description = GM.Service<MessageService>().GetCommonMessageValueById(item.Description),
						AmountShop = ur.Amount,	
						IsItem = true
					});
				}
			}
		}
		listItemCtr.Refresh(false);	
	}

	/// <summary>
	/// Materials never set IsItem, so OnYes adds them back through the material service.
	/// </summary>
	public void OnButtonMaterial_Click()
	{
		items.Clear();
		List<UserRepurchase> userRepurchases = new List<UserRepurchase>();
		userRepurchases = GM.Service<RepurchaseService>().GetAllRepurchase();
		for(int i = 0; i < userRepurchases.Count; i++)
		{
			UserRepurchase ur = userRepurchases[i];
			if(ur.Type == 1)
			{
				MasterMaterial material = GM.Service<MaterialService>().GetMaterial(ur.Id);
				if(ur != null && ur.Amount > 0)
				{
					items.Add(new ShopItemModel{						
						Id = ur.Id,
						Icon = material.Icon,
						Name = GM.Service<MessageService>().GetCommonMessageValueById(material.Name),
						Price = material.SellPrice,
						Description = GM.Service<MessageService>().GetCommonMessageValueById(material.Description),
						AmountShop = ur.Amount
					});
				}
			}
		}
		listItemCtr.Refresh(false);	
	}

	/// <summary>
	/// A null row resets the panel with Amount "0". When the Id differs from the previous row, the
	/// new row's quantity resets to 0.
	/// </summary>
	public void OnItemFocus(ShopItemModel item, bool max = false)
	{
		if(item == null)
		{
			Icon = string.Empty;
			Description = string.Empty;			
			Amount = "0";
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
		Description = item.Description;		
		Amount = item.AmountChoice.ToString();
		SumPrice = item.AmountChoice * item.Price;
	}

	/// <summary>
	/// Clears the panel only when focus has moved to the button list, not when moving between rows.
	/// </summary>
	public void OnItemLostFocus()
	{
		if(listItemCtr.IsFocus == false && listButtonCtr.IsFocus == true)
		{
			Icon = string.Empty;
			Description = string.Empty;
			Amount = "0";
			SumPrice = 0;
		}
	}

	/// <summary>
	/// A zero quantity does nothing. Otherwise the list is deselected, input blocked, and the
	/// prompt built from the quantity and name.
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
		UIMan.Instance.ShowPopup(string.Empty, "Do you want to Re-Purchase " + item.AmountChoice + " " + item.Name + "?", "Yes", "No", OnYes, CompleteRePurchase, item);
	}

	/// <summary>
	/// Runs without a quantity check because OnItemClick already rejected zero. It rebuilds only
	/// the tab matching the row's kind, then refocuses the model at zero before the success popup,
	/// whose OK runs CompleteRePurchase.
	/// </summary>
	void OnYes(params object[] param)
	{
		ShopItemModel item = (ShopItemModel)param[0];
		UIMan.Instance.GetHandler<UIShop>().UserMoney -= SumPrice;
		GM.Service<RepurchaseService>().RePurchase(item.Id, item.AmountChoice);
		if(item.IsItem)
		{
			GM.Service<ItemService>().BuyItem(item.Id, item.AmountChoice);
			OnButtonItem_Click();	
		}
		else
		{
			GM.Service<MaterialService>().BuyMaterial(item.Id, item.AmountChoice);
			OnButtonMaterial_Click();	
		}	
		item.AmountChoice = 0;	
		OnItemFocus(item);	
		UIMan.Instance.ShowPopup(string.Empty, "Re-Purchase Success", "OK", CompleteRePurchase);		
	}

	/// <summary>
	/// Runs after the success OK or the No button. If nothing is left to buy back, focus moves to
	/// the first button; otherwise the list is selected again.
	/// </summary>
	void CompleteRePurchase(params object[] param)
	{
        canAdd = true;
		if(items.Count == 0)
		{
			listItemCtr.Deselect(false);
			listButtonCtr.Select(0, false);
		}
		else
		{
			listItemCtr.Select();		
		}
		GM.UI.AllowBack = false;
	}

	/// <summary>
	/// Hides the dialog and sets UIShop's current screen back to UIShop itself.
	/// </summary>
	public void OnBackClick()
	{
		this.HideMe();
		UIMan.Instance.GetHandler<UIShop>().CurrentScreen = typeof(UIShop);
	}
}
