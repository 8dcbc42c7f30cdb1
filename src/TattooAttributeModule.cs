/*
 * Attribute list item shared by two tattoo screens: on select or click it checks which dialog
 * UIMan is showing and forwards to that handler only.
 */
using ObreBex;
using UnityEngine.EventSystems;

public class TattooAttributeModule : UIManModule<TattooAttributeModel>, ISelectHandler
{
    public override TattooAttributeModel DataInstance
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
        // Selection passes only the attribute id, while a click passes the whole model.
        if (SingletonBehaviour<UIMan>.Instance.IsShowingDialog<UITattooEdit>())
        {
            // UITattooEdit is tested first, so if both dialogs were showing only the edit screen
            // would get the event; with neither showing, nothing happens.
            SingletonBehaviour<UIMan>.Instance.GetHandler<UITattooEdit>().OnAttributeSelect(DataInstance.AttributeId);
        }
        else if (SingletonBehaviour<UIMan>.Instance.IsShowingDialog<UITattooCamp>())
        {
            SingletonBehaviour<UIMan>.Instance.GetHandler<UITattooCamp>().OnAttributeSelect(DataInstance.AttributeId);
        }
    }

    public void OnClick()
    {
        if (SingletonBehaviour<UIMan>.Instance.IsShowingDialog<UITattooEdit>())
        {
            SingletonBehaviour<UIMan>.Instance.GetHandler<UITattooEdit>().OnAttributeClick(DataInstance);
        }
        else if (SingletonBehaviour<UIMan>.Instance.IsShowingDialog<UITattooCamp>())
        {
            SingletonBehaviour<UIMan>.Instance.GetHandler<UITattooCamp>().OnAttributeClick(DataInstance);
        }
    }
}
