/*
 * Connects one shop row, whose DataInstance is a ShopItemModel, to three dialogs. Its focus,
 * lost-focus and click methods forward to the UIBuyItem, UISell_Shop or UIRePurchase handler
 * fetched through UIMan.Instance.GetHandler. The DataInstance override only passes through to the
 * base.
 */
using UnityEngine;
using ObreBex;

public class ShopItemModule : UIManModule<ShopItemModel>
{
    public override ShopItemModel DataInstance
    {
        get
        {
            return base.DataInstance;
        }

        set
        {
            base.DataInstance = value;
        }
    }




    //BUY ITEM
    public void OnBuyItemFocus()
    {
        // The buy handler is the only one passed a second argument, false, together with the row
        // data.
        ObreBex.UIMan.Instance.GetHandler<UIBuyItem>().OnItemFocus(DataInstance, false);
    }
    public void OnBuyItemLostFocus()
    {
        // Lost-focus calls pass no row, so the handler clears whatever it was showing.
        ObreBex.UIMan.Instance.GetHandler<UIBuyItem>().OnItemLostFocus();
    }

    public void OnBuyItemClick()
    {
        // Each click passes the row's current DataInstance, so the handler sees the model as it
        // stands at click time.
        ObreBex.UIMan.Instance.GetHandler<UIBuyItem>().OnItemClick(DataInstance);
    }


    //SELL
    public void OnSellItemFocus()
    {
        ObreBex.UIMan.Instance.GetHandler<UISell_Shop>().OnItemFocus(DataInstance);
    }
    public void OnSellItemLostFocus()
    {
        ObreBex.UIMan.Instance.GetHandler<UISell_Shop>().OnItemLostFocus();
    }

    public void OnSellItemClick()
    {
        ObreBex.UIMan.Instance.GetHandler<UISell_Shop>().OnItemClick(DataInstance);
    }

    //REPURCHASE
    public void OnRePurchaseItemFocus()
    {
        ObreBex.UIMan.Instance.GetHandler<UIRePurchase>().OnItemFocus(DataInstance);
    }
    public void OnRePurchaseItemLostFocus()
    {
        ObreBex.UIMan.Instance.GetHandler<UIRePurchase>().OnItemLostFocus();
    }

    public void OnRePurchaseItemClick()
    {
        ObreBex.UIMan.Instance.GetHandler<UIRePurchase>().OnItemClick(DataInstance);
    }

}
