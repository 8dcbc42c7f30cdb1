/*
 * List-item view that binds one InkModel and forwards UI events: selection goes to a UIInventory,
 * clicks go to a UITattooEdit.
 */
using ObreBex;
using UnityEngine.EventSystems;

public class InkModule : UIManModule<InkModel>, ISelectHandler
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

    public UIInventory controller;
    public UITattooEdit uiTattooEdit;

    bool selecting;

    public void OnSelect(BaseEventData eventData)
    {
        selecting = true;

        // Each forwarding call is skipped when its target is not assigned, so an item may serve
        // only one of the two screens.
        if (controller != null)
            controller.OnSelectInk(DataInstance);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        selecting = false;
    }

    public void OnClick()
    {
        if (uiTattooEdit != null)
            uiTattooEdit.OnInkClick(DataInstance);
    }
}
