/*
 * Ink entry for the shop screen: selecting shows the ink's details and clicking starts a purchase,
 * both through the UIInkShop handler looked up from UIMan on each event.
 */
using ObreBex;
using UnityEngine.EventSystems;

public class InkShopModule : UIManModule<InkModel>, ISelectHandler
{
    public override InkModel DataInstance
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

    public void OnSelect(BaseEventData eventData)
    {
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIInkShop>().OnSelectInk(DataInstance);
    }

    public void OnClick()
    {
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIInkShop>().ClickInk(DataInstance);
    }
}
