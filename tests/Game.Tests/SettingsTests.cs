using System;
using System.Linq;
using ObreBex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class SettingsTests : GameTest
{
    readonly ITestOutputHelper output;
    public SettingsTests(ITestOutputHelper o) { output = o; }

    static T Part<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// The hint buttons a footer prefab holds, one of each kind.
    static void GiveFooter(string prefabPath)
    {
        var prefab = Resources.Load<GameObject>(prefabPath);
        var footer = prefab.GetComponentInChildren<Footer>(true);
        EngineLoop.CreatingAsset = true;
        try
        {
            footer.footerButtons = Enum.GetValues(typeof(FooterButtons)).Cast<FooterButtons>().Select(b =>
            {
                var view = Part<LayoutElement>(footer.gameObject, b.ToString()).gameObject.AddComponent<ButtonFooterView>();
                view.buttonType = b;
                view.buttonImage = Part<Image>(view.gameObject, "icon");
                view.buttonText = Part<Text>(view.gameObject, "label");
                return view;
            }).ToArray();
        }
        finally { EngineLoop.CreatingAsset = false; }
    }

    /// The rows and tabs the settings prefab holds: resolution labels, the tick rows of each choice, three tabs.
    static void GiveSettingPrefab()
    {
        var prefab = Resources.Load<GameObject>("UI/Dialogs/UISystemSetting");
        var ui = prefab.GetComponent<UISystemSetting>();
        EngineLoop.CreatingAsset = true;
        try
        {
            ui.txtResolution = Enumerable.Range(0, 4).Select(i => Part<TextMeshProUGUI>(prefab, "res" + i)).ToArray();
            System.Collections.Generic.List<ItemSettingModule> Rows(string name, int n) =>
                Enumerable.Range(0, n).Select(i => { var img = Part<Image>(prefab, name + i); return img.gameObject.AddComponent<ItemSettingModule>(); }).ToList();
            ui.lstFullScreen = Rows("full", 2); ui.lstResolution = Rows("res", 4); ui.lstLanguage = Rows("lang", 2);
            ui.lstAllsound = Rows("mute", 2); ui.lstGameControlType = Rows("ctl", 2); ui.lstGamepadPattern = Rows("pad", 2); ui.lstKeyboardPattern = Rows("kb", 2);
            for (int i = 0; i < 3; i++) { var tab = Part<ButtonMapper>(ui.tabControll.root.gameObject, "tab" + i); tab.normalObjs = tab.highlightObjs = new GameObject[0]; }
        }
        finally { EngineLoop.CreatingAsset = false; }
    }

    void Press(KeyCode key, int frames = 1) { Input.PressKey(key); EngineLoop.Frames(frames); }
    void Dump() { foreach (var l in Host.TakeLog()) output.WriteLine(l); output.WriteLine(Host.Showing()); }

    [Fact]
    public void Explore()
    {
        Boot();
        Dump();
        GiveSettingPrefab();
        GiveFooter("UI/Screens/UICamp");
        Host.Click("Option");
        EngineLoop.Frames(5);
        Dump();
        Host.Click("TabGraphicSelect");
        EngineLoop.Frames(5);
        Host.Click("OnSettingSelect", "LANGUAGE");
        Press(KeyCode.LeftArrow, 3);
        Dump();
        Press(KeyCode.Y, 3);
        Dump();
        Host.Click("Yes");
        EngineLoop.Frames(3);
        Dump();
        output.WriteLine(PlayerPrefs.GetString(GlobalDefine.GAME_SETTING) + " " + GM.GameConfig.Language);
        Press(KeyCode.Escape, 5);
        Dump();
    }

    [Fact]
    public void Explore2()
    {
        Boot();
        GiveSettingPrefab();
        GiveFooter("UI/Screens/UICamp");
        Host.Click("Option");
        EngineLoop.Frames(5);
        var ui = UIMan.Instance.GetHandler<UISystemSetting>();
        GetEnum Btn(GameSetting s) { var b = new GameObject(s.ToString()).AddComponent<GetEnum>(); b.SettingType = s; return b; }
        ui.OnKeySettingClick(Btn(GameSetting.WP1));
        Press(KeyCode.K, 5);
        Dump();
        output.WriteLine(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_1));
        Input.SetKey(KeyCode.K, true); EngineLoop.Frame();
        output.WriteLine("attack1 " + GM.Controller.PlayerActions.Attack1.IsPressed);
        Input.SetKey(KeyCode.K, false); EngineLoop.Frame();
        ui.OnKeySettingClick(Btn(GameSetting.WP2));
        Press(KeyCode.K, 3);
        Dump();
        Host.Click("Yes");
        EngineLoop.Frames(5);
        Dump();
        output.WriteLine(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_1) + ui.WP1ATK + ui.WP2ATK);
        Press(KeyCode.Escape, 3);
        Dump();
        Host.Click("OK");
        EngineLoop.Frames(3);
        Dump();
    }

    [Fact]
    public void Explore3()
    {
        Boot();
        var title = (UIMainMenu)UIMan.Instance.CurrentScreen;
        title.spineObjs = new[] { new GameObject("spine") };
        var credit = Resources.Load<GameObject>("UI/Dialogs/UICredit").GetComponent<UICredit>();
        credit.imageEN.texture = new MovieTexture(); credit.imageJP.texture = new MovieTexture();
        Host.Click("Credit");
        EngineLoop.Frames(3);
        Dump();
        output.WriteLine("spine " + title.spineObjs[0].activeSelf + " music " + GM.Sound.musicSource.volume);
        output.WriteLine("ts " + Time.timeScale + " " + credit.imageEN.texture + " " + UIMan.Instance.GetHandler<UICredit>().imageEN.texture);
        EngineLoop.Frames(101, 1f);
        Dump();
        EngineLoop.Frames(10);
        Dump();
        output.WriteLine("title " + (UIMan.Instance.CurrentScreen == title) + " " + (title == null));
        GiveFooter("UI/Dialogs/UILicense");
        Host.Click("License");
        EngineLoop.Frames(3);
        var lic = UIMan.Instance.GetHandler<UILicense>();
        Input.SetKey(KeyCode.DownArrow, true); EngineLoop.Frames(3); Input.SetKey(KeyCode.DownArrow, false);
        output.WriteLine("scroll " + lic.scroll.verticalNormalizedPosition);
        Press(KeyCode.Escape, 4);
        Dump();
    }
}
