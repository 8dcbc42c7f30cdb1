/*
 * Popup button that reports its data's callback index to the owning UICommonPopup on click.
 */
using UnityEngine;
using ObreBex;

public class UICustomButton : UIManModule<CustomButtonData>
{
    public UICommonPopup controller;

    public void OnClick()
    {
        controller.Callback(DataInstance.callbackIndex);
    }
}
