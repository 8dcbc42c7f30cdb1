/*
 * Forwards a click and its slot data to UISaveGame.OnSelectSlot.
 */
using UnityEngine;
using ObreBex;

public class UISaveSlot : UIManModule<SaveSlotData>
{
    public UISaveGame uiController;
    public void OnClick()
    {
        uiController.OnSelectSlot (DataInstance);
    }
}
