/*
 * A list entry bound to a TeleVillageModel; clicking it passes that data to the assigned
 * UITeleport.
 */
using UnityEngine;
using ObreBex;

public class UITeleVillageModule : UIManModule<TeleVillageModel> {

    public UITeleport controller;

    public void OnClick() {
        if (controller != null) {
            controller.OnClickItem(DataInstance);
        }
    }
}
