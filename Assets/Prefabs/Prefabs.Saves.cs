// The saves' part of the prefabs: the save dialog's slot list (rows bound to its saveSlots, each a button
// that hands its slot to the dialog, as the prefab's rows do), the save point's view and the Game scene
// camera's effects.
using ObreBex.MVVM;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void FillSaves()
    {
        var save = UIPrefab<UISaveGame>();
        var slots = Part<ObservableListBinder>(save, "slots");
        slots.observableList.member = "saveSlots";
        var row = Mapper(save, "slot", true);
        var slot = row.gameObject.AddComponent<UISaveSlot>();
        slot.uiController = save;
        row.GetComponent<Button>().onClick.AddListener(slot.OnClick);
        row.gameObject.SetActive(false);
        slots.contentPrefab = row.gameObject;
        save.lic.transform.SetParent(slots.transform, false);
        save.lic.vertical = true;

        View<SavePointView>("Gimmick/gm_SavePoint/gm_SavePoint");

        // The Game scene's main camera carries the camera effects with their colour grading and cloud shadow,
        // which a return to the last save after a game over turns off (CameraEffectController.DeactiveAllEffects).
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "Game" || Camera.main == null) return;
            var fx = Camera.main.GetComponent<CameraEffectController>();
            if (fx == null) fx = Camera.main.gameObject.AddComponent<CameraEffectController>();
            if (fx.amplifyColorComponent == null) fx.amplifyColorComponent = fx.gameObject.AddComponent<AmplifyColorEffect>();
            if (fx.cloudView == null)
            {
                fx.cloudView = fx.gameObject.AddComponent<CloudShadowViewComponent>();
                fx.cloudView.cloudObj = Part<MeshRenderer>(fx, "cloud").gameObject;
            }
        };
    }
}
