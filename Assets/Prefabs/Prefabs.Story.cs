// The story's part of the prefabs: the NPC's view components and head mark (where emotions show), the cut
// scene's picture and frame, the name entry's three keyboard tabs, the footer hints of the name entry and the
// tutorial dialogs, the weapon tutorial's picture and texts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void FillStory()
    {
        var npc = View<NpcView>("Character/NPC/cn_NpcView/cn_NpcView");
        npc.tag = Tags.NPC;
        Components(npc, typeof(TransformViewComponent), typeof(AnimationViewComponent));
        if (npc.transform.Find(GameEventController.HEAD_TRANS_NAME) == null) Part<Transform>(npc, GameEventController.HEAD_TRANS_NAME);

        var cutScene = UIPrefab<UICutScene>();
        if (cutScene.image.GetComponent<Image>() == null) cutScene.image.AddComponent<Image>();
        if (cutScene.frame.GetComponent<Image>() == null) cutScene.frame.AddComponent<Image>();

        var nameEntry = UIPrefab<UINameEntry>();
        if (nameEntry.tabController.root.childCount == 0)
            foreach (var tab in new[] { "English", "Hiragana", "Katakana" })
            {
                Mapper(nameEntry.tabController.root, tab);
            }
        FooterHints(nameEntry.footer, true);
        // Most tutorial dialogs read the key bindings (GM.Controller) as they are made, so their prefabs are
        // filled once the game runs (the Game scene loads).
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "Game") return;
            foreach (var type in new[] { typeof(UITutBasicControl), typeof(UITutorialBasic), typeof(UITutorialChangeWeapon), typeof(UITutorialItem),
                typeof(UICustomTutorial), typeof(UITutorialWeapon), typeof(UITutorialTattoo3) })
                FooterHints((Footer)type.GetField("footer").GetValue(Resources.Load<GameObject>("UI/Dialogs/" + type.Name).GetComponent(type)), true);
            // The blacksmith's weapon tutorial: a localized picture and four localized texts.
            var weapon = UIPrefab<UITutorialWeapon>();
            if (weapon.imageTut.GetComponent<Image>() == null) weapon.imageTut.gameObject.AddComponent<Image>();
            foreach (var text in new[] { weapon.textTut1, weapon.textTut2, weapon.textTut3, weapon.textTut4 }) text.target = text.gameObject;
        };
    }
}
