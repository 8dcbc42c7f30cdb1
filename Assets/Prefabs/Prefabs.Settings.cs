// The settings area's part of the prefabs: the settings dialog's resolution labels, tick rows, tabs and key
// rows (a button per action holding its GetEnum, whose click calls OnKeySettingClick with it; Confirm on the
// focused row), the debug jump-map list's rows (Confirm on the focused map loads it), the footer hints of the
// camp screen and the license, the license's scrolled text, the credits' movies.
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
        var setting = UIPrefab<UISystemSetting>();
        setting.txtResolution = Enumerable.Range(1, 4).Select(i => Part<TextMeshProUGUI>(setting, "resolution" + i)).ToArray();
        setting.lstFullScreen = Rows(setting, "fullScreen", 2);
        setting.lstResolution = Rows(setting, "resolution", 4);
        setting.lstLanguage = Rows(setting, "language", 2);
        setting.lstAllsound = Rows(setting, "allSound", 2);
        setting.lstGameControlType = Rows(setting, "controlType", 2);
        setting.lstGamepadPattern = Rows(setting, "gamepadPattern", 2);
        setting.lstKeyboardPattern = Rows(setting, "keyboardPattern", 2);
        foreach (var tab in new[] { "control", "sound", "graphic" }) Mapper(setting.tabControll.root, tab);
        var keys = setting.lstButtonCombat;
        keys.root = keys.transform;
        keys.vertical = true;
        foreach (var action in new[] { GameSetting.WP1, GameSetting.WP2, GameSetting.ROLL, GameSetting.USE1, GameSetting.USE2,
            GameSetting.USE3, GameSetting.CHANGE_PALLET, GameSetting.INTERACT, GameSetting.OPENMAP })
        {
            var row = Mapper(keys, action.ToString(), true);
            var key = row.gameObject.AddComponent<GetEnum>();
            key.SettingType = action;
            PersistentCall(row, setting, nameof(UISystemSetting.OnKeySettingClick), key);
        }
        FooterHints(UIPrefab<UICamp>("UI/Screens/").footer);

        var jumpMap = UIPrefab<UIJumpMap>();
        ShopRows<MapButtonUIModule>(jumpMap.lic, "lst", m => m.ClickMe).controlder = jumpMap;

        var license = UIPrefab<UILicense>();
        FooterHints(license.footer);
        license.scroll.content.sizeDelta = new Vector2(800, 3000);
        license.scroll.viewport.sizeDelta = new Vector2(800, 600);

        var credit = UIPrefab<UICredit>();
        credit.imageEN.texture = new MovieTexture();
        credit.imageJP.texture = new MovieTexture();
    }
    /// The tick rows of one setting's choices.
    static List<ItemSettingModule> Rows(Component owner, string name, int count)
    {
        return Enumerable.Range(1, count).Select(i => Part<Image>(owner, name + i).gameObject.AddComponent<ItemSettingModule>()).ToList();
    }

}
