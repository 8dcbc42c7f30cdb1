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

    [Fact]
    public void Explore()
    {
        Boot();
        foreach (var l in Host.TakeLog()) output.WriteLine(l);
        output.WriteLine(Host.Showing());
        GiveSettingPrefab();
        Host.Click("Option");
        EngineLoop.Frames(5);
        foreach (var l in Host.TakeLog()) output.WriteLine(l);
        output.WriteLine(Host.Showing());
    }
}
