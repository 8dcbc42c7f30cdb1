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
        var save = Resources.Load<GameObject>("UI/Dialogs/UISaveGame").GetComponent<UISaveGame>();
        var slots = SavesChild(save, "slots").AddComponent<ObservableListBinder>();
        slots.observableList.member = "saveSlots";
        var row = SavesChild(save, "slot");
        row.SetActive(false);
        var slot = row.AddComponent<UISaveSlot>();
        slot.uiController = save;
        row.AddComponent<Button>().onClick.AddListener(slot.OnClick);
        var mapper = row.AddComponent<ButtonMapper>();
        mapper.button = UIInput.InputEnum.Confirm;
        mapper.acceptOnFocus = true;
        mapper.normalObjs = mapper.highlightObjs = new GameObject[0];
        slots.contentPrefab = row;
        save.lic.transform.SetParent(slots.transform, false);
        save.lic.vertical = true;

        var savePoint = Resources.Load<GameObject>("Gimmick/gm_SavePoint/gm_SavePoint");
        if (savePoint.GetComponent<SavePointView>() == null) savePoint.AddComponent<SavePointView>();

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
                fx.cloudView.cloudObj = SavesChild(fx, "cloud");
                fx.cloudView.cloudObj.AddComponent<MeshRenderer>();
            }
        };
    }

    static GameObject SavesChild(Component owner, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(owner.transform, false);
        return child;
    }
}
