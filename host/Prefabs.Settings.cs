// The settings area's part of the prefabs: the settings dialog's resolution labels, tick rows and tabs,
// the footer hints of the camp screen and the license, the license's scrolled text, the credits' movies.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void FillSettings()
    {
        var setting = Resources.Load<GameObject>("UI/Dialogs/UISystemSetting").GetComponent<UISystemSetting>();
        setting.txtResolution = Enumerable.Range(1, 4).Select(i => Part<TextMeshProUGUI>(setting, "resolution" + i)).ToArray();
        setting.lstFullScreen = Rows(setting, "fullScreen", 2);
        setting.lstResolution = Rows(setting, "resolution", 4);
        setting.lstLanguage = Rows(setting, "language", 2);
        setting.lstAllsound = Rows(setting, "allSound", 2);
        setting.lstGameControlType = Rows(setting, "controlType", 2);
        setting.lstGamepadPattern = Rows(setting, "gamepadPattern", 2);
        setting.lstKeyboardPattern = Rows(setting, "keyboardPattern", 2);
        foreach (var tab in new[] { "control", "sound", "graphic" })
        {
            var mapper = Part<ButtonMapper>(setting.tabControll.root, tab);
            mapper.normalObjs = mapper.highlightObjs = new GameObject[0];
        }
        FooterHints(Resources.Load<GameObject>("UI/Screens/UICamp").GetComponent<UICamp>().footer);

        var license = Resources.Load<GameObject>("UI/Dialogs/UILicense").GetComponent<UILicense>();
        FooterHints(license.footer);
        license.scroll.content.sizeDelta = new Vector2(800, 3000);
        license.scroll.viewport.sizeDelta = new Vector2(800, 600);

        var credit = Resources.Load<GameObject>("UI/Dialogs/UICredit").GetComponent<UICredit>();
        credit.imageEN.texture = new MovieTexture();
        credit.imageJP.texture = new MovieTexture();
    }

    /// One hint button of each kind, unless the footer has its buttons already.
    static void FooterHints(Footer footer)
    {
        if (footer.footerButtons.Length > 0) return;
        footer.footerButtons = Enum.GetValues(typeof(FooterButtons)).Cast<FooterButtons>().Select(type =>
        {
            var hint = Part<LayoutElement>(footer, type.ToString()).gameObject.AddComponent<ButtonFooterView>();
            hint.buttonType = type;
            hint.buttonImage = Part<Image>(hint, "icon");
            hint.buttonText = Part<Text>(hint, "label");
            return hint;
        }).ToArray();
    }

    /// The tick rows of one setting's choices.
    static List<ItemSettingModule> Rows(Component owner, string name, int count)
    {
        return Enumerable.Range(1, count).Select(i => Part<Image>(owner, name + i).gameObject.AddComponent<ItemSettingModule>()).ToList();
    }

    static T Part<T>(Component owner, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(owner.transform, false);
        return child.AddComponent<T>();
    }
}
