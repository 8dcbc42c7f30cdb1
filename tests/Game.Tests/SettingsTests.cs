/*
 * Drives the title's settings, credits, license and debug menus the way a player would, using the
 * host's clicks and simulated key presses, then checks what reaches PlayerPrefs, the sound
 * manager, the input actions and Steam's stats. Each test boots on its own data path through the
 * base class. OpenSettings and ClickKey go through the same handler methods as the settings
 * prefab. Saved and SavedKeys parse the stored strings again on every call, so the assertions see
 * what was written to storage, not values held by the UI. UntilTheGameRuns waits for a jump or
 * debug start to reach the battle screen.
 */
using System.Linq;
using InControl;
using ObreBex;
using Steamworks;
using TMPro;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{

    /// <summary>
    /// Clicks the title's Option entry and waits five frames for the dialog to show. The handler is
    /// taken from UIMan because the current screen is not the settings dialog: it stays UICamp, as
    /// the first test checks.
    /// </summary>
    static UISystemSetting OpenSettings()
    {
        Host.Click("Option");
        EngineLoop.Frames(5);
        return UIMan.Instance.GetHandler<UISystemSetting>();
    }

    /// The key button a settings row holds, clicked as the prefab's button does.
    static void ClickKey(UISystemSetting ui, GameSetting action, KeyCode key)
    {
        // OnKeySettingClick reads only the GetEnum's SettingType to choose which row to rebind, so
        // a bare GameObject carrying that component is enough. The key pressed next, followed by
        // five frames, is the one that row captures.
        var button = new GameObject(action.ToString()).AddComponent<GetEnum>();
        button.SettingType = action;
        ui.OnKeySettingClick(button);
        Press(key, 5);
    }

    /// <summary>
    /// GAME_SETTING holds the general settings string. COMBAT_KEY_1 holds the first key set, which
    /// has W for Up; the arrow-key set is stored under COMBAT_KEY_2.
    /// </summary>
    static GameSettingData Saved() { return new GameSettingData(PlayerPrefs.GetString(GlobalDefine.GAME_SETTING)); }
    static CombatKeyData SavedKeys() { return new CombatKeyData(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_1)); }

    [Fact]
    public void SettingsFromTheTitleApplyLanguageAndVolumeThenBackReturnsToTheTitle()
    {
        Boot();
        // The label is built inactive and enabled only after idLocalize is assigned, so its text
        // comes from that key. With the default language it reads "Language".
        var label = new GameObject("label");
        label.SetActive(false);
        label.AddComponent<UIFontPrefabPro>().idLocalize = LocalizeKey.TXT_LANGUAGE;
        label.SetActive(true);
        Assert.Equal("Language", label.GetComponent<TextMeshProUGUI>().text);

        var ui = OpenSettings();
        Assert.IsType<UICamp>(UIMan.Instance.CurrentScreen);
        Host.Click("TabGraphicSelect");
        EngineLoop.Frames(3);
        // Left on the language row changes the choice only in the dialog. The check on
        // Saved().Language further down, still 1, shows that nothing is stored before the
        // confirmation.
        Host.Click("OnSettingSelect", "LANGUAGE");
        Press(KeyCode.LeftArrow);
        Host.Click("OnSettingSelect", "BGM_VOLUME");
        // Holding Left for 30 frames lowers the BGM volume a step at a time. The music source
        // follows at once, before anything is confirmed; the test only requires a value between
        // 0.7 and 0.99.
        Input.SetKey(KeyCode.LeftArrow, true);
        EngineLoop.Frames(30);
        Input.SetKey(KeyCode.LeftArrow, false);
        float volume = ui.BGMVolumePercent;
        Assert.InRange(volume, 0.7f, 0.99f);
        Assert.Equal(volume, GM.Sound.musicSource.volume, 3);
        Assert.Equal(1, Saved().Language);

        // Y followed by Yes confirms the dialog. Language 0 maps to JP, and 1 to EN, as the
        // default test shows. The label enabled earlier re-localizes to Japanese without being
        // rebuilt.
        Press(KeyCode.Y, 2);
        Host.Click("Yes");
        EngineLoop.Frames(3);
        Assert.Equal(0, Saved().Language);
        Assert.Equal(volume, Saved().BGMVolume, 3);
        Assert.Equal(GameLanguge.JP, GM.GameConfig.Language);
        Assert.Equal("言語", label.GetComponent<TextMeshProUGUI>().text);

        // Escape closes the settings and returns to the title with no dialogs left open.
        Press(KeyCode.Escape, 5);
        Assert.IsType<UIMainMenu>(UIMan.Instance.CurrentScreen);
        Assert.Empty(UIMan.Instance.ShowingDialogs);
    }

    [Fact]
    public void ARebindKeyIsSavedAndDrivesTheAction()
    {
        Boot();
        var ui = OpenSettings();
        ClickKey(ui, GameSetting.WP1, KeyCode.K);

        // A rebind is saved to COMBAT_KEY_1 at once and shown in the row. After that, K drives
        // Attack1 and L, the default binding, no longer does.
        Assert.Equal("K", SavedKeys().WP1Attack);
        Assert.Equal("K", ui.WP1ATK);
        Input.SetKey(KeyCode.K, true);
        EngineLoop.Frame();
        Assert.True(GM.Controller.PlayerActions.Attack1.IsPressed);
        Input.SetKey(KeyCode.K, false);
        Input.SetKey(KeyCode.L, true);
        EngineLoop.Frame();
        Assert.False(GM.Controller.PlayerActions.Attack1.IsPressed);
    }

    [Fact]
    public void CreditsPlayToTheTitleAndTheLicenseScrollsAndClosesOnBack()
    {
        Boot();
        var title = (UIMainMenu)UIMan.Instance.CurrentScreen;
        // The title's spine objects are replaced with a single child, so the test can watch the
        // title hide them while the credits or license are open and show them again afterwards.
        title.spineObjs = new[] { new GameObject("spine") };
        title.spineObjs[0].transform.SetParent(title.transform);
        Host.Click("Credit");
        EngineLoop.Frames(3);
        Assert.True(UIMan.Instance.IsShowingDialog<UICredit>());
        Assert.False(title.spineObjs[0].activeSelf);
        Assert.True(((MovieTexture)UIMan.Instance.GetHandler<UICredit>().imageEN.texture).isPlaying);

        // Closed after 50 s (frames of a third of a second at most) and opened again: the hidden credits' timeline stops.
        EngineLoop.Frames(150, 1f);
        // Clearing the log here means the GOKEN checks below count only lines logged by the
        // reopened credits.
        Host.TakeLog();
        Press(KeyCode.Escape, 3);
        Assert.False(UIMan.Instance.IsShowingDialog<UICredit>());
        Host.Click("Credit");
        EngineLoop.Frames(180, 1f);
        Assert.True(UIMan.Instance.IsShowingDialog<UICredit>());
        // About 60 s into the reopened credits no GOKEN line has been logged. About 110 s later
        // exactly one has, and the credits have closed. So the first run, closed early, added
        // nothing, and the title and its menu theme come back.
        Assert.DoesNotContain(Host.TakeLog(), l => l.Contains("GOKEN"));
        EngineLoop.Frames(330, 1f);
        Assert.Single(Host.TakeLog(), l => l.Contains("GOKEN"));
        Assert.False(UIMan.Instance.IsShowingDialog<UICredit>());
        Assert.True(title.spineObjs[0].activeSelf);
        Assert.Same(title, UIMan.Instance.CurrentScreen);
        Assert.Equal("BGM_MENU_THEME", GM.Sound.CurrentMusicId);

        Host.Click("License");
        EngineLoop.Frames(3);
        var license = UIMan.Instance.GetHandler<UILicense>();
        Assert.False(title.spineObjs[0].activeSelf);
        Input.SetKey(KeyCode.DownArrow, true);
        EngineLoop.Frames(3);
        Input.SetKey(KeyCode.DownArrow, false);
        // Three frames with Down held leave the license's vertical scroll at 0.7.
        Assert.Equal(0.7f, license.scroll.verticalNormalizedPosition, 3);
        Press(KeyCode.Escape, 4);
        Assert.False(UIMan.Instance.IsShowingDialog<UILicense>());
        Assert.True(title.spineObjs[0].activeSelf);
    }

    [Fact]
    public void AchievementsAndProgressReachSteamWhenItRuns()
    {
        // Boot(0) runs no frames, so Steam is marked as initialized before the manager first
        // updates.
        Boot(0);
        SteamManager.SetInitializedForTests(true);
        EngineLoop.Frames(10);
        // With this stat's maximum at 5, the progress of 1 that these checks write leaves NO_MATCH
        // locked, while DRAGON_SLAYER and FIRST_FLOOR unlock.
        SteamUserStats.SetStat("maxValueNO_MATCH", 5);
        var steam = GM.SteamFeatureManager;
        Assert.True(steam.SteamInitialized);

        GM.Service<FieldService>().GetUserEnemy("EBT_0602");
        steam.checkEnemyKillAchievement("EBT_0602");
        steam.checkMapJumpAchievement("SPP_0306");

        Assert.True(SteamUserStats.GetAchievement("DRAGON_SLAYER", out bool dragon) && dragon);
        Assert.True(SteamUserStats.GetAchievement("FIRST_FLOOR", out bool floor) && floor);
        Assert.True(SteamUserStats.GetStat("currentValueNO_MATCH", out int progress));
        Assert.Equal(1, progress);
        SteamUserStats.GetAchievement("NO_MATCH", out bool noMatch);
        Assert.False(noMatch);
    }

    [Fact]
    public void MusicAndEffectsFollowTheSoundSettings()
    {
        Boot();
        Host.TakeLog();
        var sound = GM.Sound;
        Assert.Equal("BGM_MENU_THEME", sound.CurrentMusicId);

        // The looping effect takes the last AudioSource on the sound object. With the effect
        // volume at 0.5, that source plays at 0.25. Muting and stopping by SoundType both act on
        // this same source.
        sound.UpdateEffectVolume(0.5f);
        sound.PlayEffect("SFX_POWER_ON");
        var loop = sound.GetComponents<AudioSource>().Last();
        Assert.True(loop.loop && loop.isPlaying);
        Assert.Equal(0.25f, loop.volume, 3);
        sound.MuteEffect(true);
        Assert.True(loop.mute);
        sound.StopEffect(SoundType.SFX_POWER_ON);
        Assert.False(loop.isPlaying);

        var events = GM.GameEvent.Controller;
        // Music played by an event locks the BGM and plays at 0.8. RevertBGM unlocks it and goes
        // back to the track that was playing before, the menu theme.
        events.PlayBGM("BGM_ZONE1_THEME");
        Assert.True(GM.GameEvent.LockBGM);
        Assert.Equal("BGM_ZONE1_THEME", sound.CurrentMusicId);
        Assert.Equal(0.8f, sound.musicSource.volume, 3);
        events.RevertBGM();
        Assert.False(GM.GameEvent.LockBGM);
        Assert.Equal("BGM_MENU_THEME", sound.CurrentMusicId);

        // A sound trigger preloads its sounds (none on enter) and plays its exit music when the player leaves it.
        var trigger = new GameObject("trigger").AddComponent<SoundTrigger>();
        trigger.onExitSound = SoundType.BGM_ZONE1_THEME;
        EngineLoop.Frames(3);
        // SendMessage calls the trigger's OnTriggerExit directly, with a collider on an object
        // tagged Player. The frame after that lets the queued exit music start.
        trigger.SendMessage("OnTriggerExit", new GameObject("player") { tag = "Player" }.AddComponent<CapsuleCollider>());
        EngineLoop.Frame();
        Assert.Equal("BGM_ZONE1_THEME", sound.CurrentMusicId);
        NoErrors();
    }

    [Fact]
    public void QueuedMusicTakesTheFirstRequestOfTheFrameAndKeepsTheCurrentTrack()
    {
        Boot();
        var sound = GM.Sound;
        // Both requests come in one frame, and the first one, the town theme, is the one that
        // plays.
        sound.PlayMusic("BGM_ZONE1_TOWN_THEME");
        sound.PlayMusic("BGM_ZONE1_THEME");
        EngineLoop.Frame();
        Assert.Equal("BGM_ZONE1_TOWN_THEME", sound.CurrentMusicId);

        EngineLoop.Frames(120);
        // The town theme has been playing for 120 frames. A frame that asks for the zone theme and
        // then the town theme still ends on the town theme.
        sound.PlayMusic("BGM_ZONE1_THEME");
        sound.PlayMusic("BGM_ZONE1_TOWN_THEME");
        EngineLoop.Frame();
        Assert.Equal("BGM_ZONE1_TOWN_THEME", sound.CurrentMusicId);

        sound.PlayMusic("BGM_ZONE1_THEME");
        // InstantPlayMusic wins over a PlayMusic queued in the same frame.
        sound.InstantPlayMusic("BGM_MENU_THEME");
        EngineLoop.Frame();
        Assert.Equal("BGM_MENU_THEME", sound.CurrentMusicId);

        // A request made while the game is paused has not changed the track one frame after the
        // game resumes.
        SystemSingleton<GM>.Instance.PauseGame(true);
        sound.PlayMusic("BGM_ZONE1_THEME");
        EngineLoop.Frame();
        SystemSingleton<GM>.Instance.PauseGame(false);
        EngineLoop.Frame();
        Assert.Equal("BGM_MENU_THEME", sound.CurrentMusicId);
    }

    [Fact]
    public void FirstStartWritesDefaultSettingsThatRoundTrip()
    {
        Boot();
        var saved = Saved();
        // The first boot writes Brightness, Language, BGMVolume and SEVolume as 1, and Language 1
        // is EN. The key sets default to L for the first weapon and W for Up, with UpArrow in the
        // second set.
        Assert.Equal(new GameSettingData { Brightness = 1, Language = 1, BGMVolume = 1, SEVolume = 1 }.ToString(), saved.ToString());
        Assert.Equal("L", SavedKeys().WP1Attack);
        Assert.Equal("W", SavedKeys().Up);
        Assert.Equal("UpArrow", new CombatKeyData(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_2)).Up);
        Assert.Equal(GameLanguge.EN, GM.GameConfig.Language);

        // The changed string is written straight to PlayerPrefs, and a second Boot applies it.
        // Language 0 gives JP, AllSound 1 mutes the music, BGMVolume 0.4 sets the music source to
        // 0.4, and KeyboardPattern 1 selects the set whose Up is UpArrow.
        var changed = new GameSettingData(saved) { Language = 0, AllSound = 1, BGMVolume = 0.4f, KeyboardPattern = 1 };
        PlayerPrefs.SetString(GlobalDefine.GAME_SETTING, changed.ToString());
        PlayerPrefs.Save();
        Boot();
        Assert.Equal(changed.ToString(), Saved().ToString());
        Assert.Equal(GameLanguge.JP, GM.GameConfig.Language);
        Assert.True(GM.Sound.muteMusic && GM.Sound.musicSource.mute);
        Assert.Equal(0.4f, GM.Sound.musicSource.volume, 3);
        Assert.Equal("UpArrow", GM.Controller.CurrentKeysSetting.Up);
    }

    [Fact]
    public void MessagesComeFromTheColumnOfTheLanguage()
    {
        Boot();
        var messages = GM.Service<MessageService>();
        var common = messages.GetCommonMessageById("TXT_YES");
        Assert.Equal("Yes", messages.GetCommonMessageValueById("TXT_YES"));
        Assert.Equal("Yes", new MessageInfo(common, GameLanguge.EN).Message);
        GM.GameConfig.Language = GameLanguge.JP;
        Assert.Equal("はい", messages.GetCommonMessageValueById("TXT_YES"));
        Assert.Equal("はい", new MessageInfo(common, GameLanguge.JP).Message);
        Host.TakeLog();
        Assert.Equal("", messages.GetCommonMessageValueById("TXT_NOT_THERE"));
        Assert.Contains("Error: BUG LOCALIZE ID: TXT_NOT_THERE", Host.TakeLog());
    }

    [Fact]
    public void ATakenKeySwapsOnlyWhenConfirmedAndAnUnboundActionIsNotSaved()
    {
        Boot();
        var ui = OpenSettings();
        // L is WP1's default key, so binding it to WP2 opens a popup. Answering No leaves WP2 on P
        // and WP1 on L.
        ClickKey(ui, GameSetting.WP2, KeyCode.L);
        Assert.True(UIMan.Instance.IsShowingDialog<UIPopupDialog>());
        Host.Click("No");
        EngineLoop.Frames(5);
        Assert.Equal("P", ui.WP2ATK);
        Assert.Equal("L", ui.WP1ATK);

        // Answering Yes moves L to WP2 and leaves WP1 unbound ("_ _ _ _"). The live bindings
        // change at once, but the saved set still has P, so a set with an unbound action is not
        // stored.
        ClickKey(ui, GameSetting.WP2, KeyCode.L);
        Host.Click("Yes");
        EngineLoop.Frames(5);
        Assert.Equal("L", ui.WP2ATK);
        Assert.Equal("_ _ _ _", ui.WP1ATK);
        Assert.Equal("P", SavedKeys().WP2Attack);
        Assert.Contains(GM.Controller.PlayerActions.Attack2.Bindings, b => b is KeyBindingSource k && k.Control == Key.L);
        Assert.DoesNotContain(GM.Controller.PlayerActions.Attack1.Bindings, b => b is KeyBindingSource k && k.Control == Key.L);

        // With WP1 unbound, Escape does not close the settings; a popup opens instead, and OK
        // dismisses it.
        Press(KeyCode.Escape, 3);
        Assert.True(UIMan.Instance.IsShowingDialog<UISystemSetting>());
        Assert.True(UIMan.Instance.IsShowingDialog<UIPopupDialog>());
        Host.Click("OK");
        EngineLoop.Frames(3);

        // Once WP1 is bound to J, nothing is unbound, so the whole set is saved, including the
        // earlier L on WP2. The next rebind saves G for Roll in the same way.
        ClickKey(ui, GameSetting.WP1, KeyCode.J);
        Assert.Equal("J", SavedKeys().WP1Attack);
        ClickKey(ui, GameSetting.ROLL, KeyCode.G);
        Assert.Equal(new[] { "J", "L", "G" }, new[] { SavedKeys().WP1Attack, SavedKeys().WP2Attack, SavedKeys().Roll });
    }

    [Fact]
    public void TheAchievementGateStaysClosedWhileSteamIsNotRunning()
    {
        Boot();
        var steam = GM.SteamFeatureManager;
        Assert.False(steam.SteamInitialized);
        // While Steam is not running, the kill check still writes a PlayerPrefs key named after
        // the enemy. ActiveAchievement has no effect on Steam.
        steam.checkEnemyKillAchievement("EBT_9009");
        steam.ActiveAchievement(SteamFeatureManager.AchievementType.GOKEN);
        Assert.True(PlayerPrefs.HasKey("EBT_9009"));

        SteamManager.SetInitializedForTests(true);
        // Even once Steam reports running, a second kill check for the same enemy leaves
        // LAST_ENEMY locked, and GOKEN stays locked.
        steam.checkEnemyKillAchievement("EBT_9009");
        Assert.True(SteamUserStats.GetAchievement("LAST_ENEMY", out bool lastEnemy));
        Assert.False(lastEnemy);
        Assert.True(SteamUserStats.GetAchievement("GOKEN", out bool goken));
        Assert.False(goken);
    }

    static void UntilTheGameRuns()
    {
        // Waits up to 300 frames for loading to end and for the battle screen to become current,
        // then runs five frames more. A jump or debug start does not go through the base class's
        // NewGame.
        for (int i = 0; i < 300 && (SystemSingleton<GM>.Instance.Loading || !(UIMan.Instance.CurrentScreen is UIBattle)); i++) EngineLoop.Frame();
        EngineLoop.Frames(5);
    }

    [Fact]
    public void DebugToolsStartAtTheProfileAndJumpToAMapOrAZone()
    {
        Boot();
        Host.Click("LoadMapList");
        EngineLoop.Frames(3);
        var jumpMap = UIMan.Instance.GetHandler<UIJumpMap>();
        // The jump list holds each distinct map id from the start points, in that order; map_1100
        // comes first. Loading it records map_1100 as the user's last map.
        Assert.Equal(GM.Service<FieldService>().GetAllStartPoint().Select(p => p.MapId).Distinct(), jumpMap.lst.Select(m => m.MapName));
        Assert.Equal("map_1100", jumpMap.lst[0].MapName);
        jumpMap.LoadMap(jumpMap.lst[0]);
        UntilTheGameRuns();
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        Assert.Equal("map_1100", GM.Service<UserInfoService>().GetUserInfo().LastMapId);

        Boot();
        Host.Click("LoadZone");
        EngineLoop.Frames(3);
        // Jumping to zone 1 from the zone list places the player at (-94, 0, 93.55).
        Host.Click("JumpZone", "1");
        UntilTheGameRuns();
        Assert.Equal(new Vector3(-94f, 0f, 93.55f), GM.Player.PlayerView.transform.position);

        Boot();
        // A DebugHelper given the DebugProfile resource starts a game by itself. It places the
        // player at (30, 0, -12.5) with level LV_003 and 100 HP. Stamina is checked only against a
        // range.
        var helper = new GameObject("DebugHelper").AddComponent<DebugHelper>();
        helper.profile = Resources.Load<DebugProfile>("DebugProfile");
        UntilTheGameRuns();
        Assert.Equal(new Vector3(30f, 0f, -12.5f), GM.Player.PlayerView.transform.position);
        var info = GM.Service<UserInfoService>().GetUserInfo();
        Assert.Equal("LV_003", info.Level);
        Assert.Equal(100, info.HP);
        Assert.InRange(info.Stamina, 45f, 60f);
    }
}
