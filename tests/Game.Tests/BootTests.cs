/*
 * Checks the boot path from the start scene to the title menu. A first boot must show the menu
 * with storage, player and menu music set up, and with Continue and Load disabled. It must also
 * create two files under DbUtil paths, which a repeated copy leaves the same length. A save-slot
 * record written to PlayerPrefs must enable Continue and Load after a reboot.
 */
using System.IO;
using System.Linq;
using ObreBex;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void StartSceneBootsThroughGMToTheTitle()
    {
        Boot();

        var title = UIMan.Instance.CurrentScreen as UIMainMenu;
        Assert.NotNull(title);
        Assert.Equal(UIState.SHOW, title.State);
        Assert.NotNull(GM.Storage);
        Assert.NotNull(GM.Player);
        Assert.Equal("BGM_MENU_THEME", GM.Sound.CurrentMusicId);
        Assert.False(title.EnableContinue);
        Assert.False(title.EnableLoad);
        NoErrors();
    }

    [Fact]
    public void FirstStartCopiesTheDatabasesAndKeepsThemAfterwards()
    {
        Boot();
        string master = DbUtil.GetPath("DX3D9.dll");
        Assert.True(File.Exists(master));
        Assert.True(File.Exists(DbUtil.GetPath("vcredist.dll")));

        // A second copy onto the existing file must leave its length unchanged.
        long size = new FileInfo(master).Length;
        DbUtil.CopyFromStreamingAssets("master.sql", "DX3D9.dll");
        Assert.Equal(size, new FileInfo(master).Length);
    }

    [Fact]
    public void ASavedSlotRecordEnablesContinueAndLoad()
    {
        Boot();
        Assert.False(GM.Storage.HasSaved());
        var slots = GM.Storage.GetSaveSlotPreferences();
        // A fresh boot reports four slots, numbered 0 to 3, all empty.
        Assert.Equal(new[] { 0, 1, 2, 3 }, slots.Select(s => s.slot));
        Assert.All(slots, s => Assert.True(s.Empty));

        var record = new SaveSlotData { slot = 2, slotName = "2", mission = "M1", date = "2026/12/13 10:00", playerName = "Hero", playHours = "01:05" };
        PlayerPrefs.SetString(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, 2), record.ToString());
        PlayerPrefs.Save();

        // Booting again makes storage and the title menu read the slot-2 record stored above.
        Boot();
        Assert.True(GM.Storage.HasSaved());
        // Index 2 is slot 2, since slots are listed in order 0 to 3.
        var loaded = GM.Storage.GetSaveSlotPreferences()[2];
        Assert.Equal("Hero", loaded.playerName);
        Assert.Equal("01:05", loaded.playHours);
        var title = (UIMainMenu)UIMan.Instance.CurrentScreen;
        Assert.True(title.EnableContinue);
        Assert.True(title.EnableLoad);
    }
}
