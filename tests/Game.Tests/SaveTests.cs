/*
 * These tests check saving and loading by driving the running game with clicks, held keys and
 * counted frames, then reading back user info, the player's position, slot preferences, music keys
 * and slot files. Most tests start from NewGameSavedAt30And40, whose auto slot holds (30, 40)
 * while the live record holds (50, 60), so the position after a load shows which of the two came
 * back. A Boot or Continue that loads spans several frames, so each one is followed by WaitForGame
 * before anything is asserted.
 */
using System.IO;
using System.Linq;
using ObreBex;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void NewGameStartsTheFirstMapWithALevelOnePlayer()
    {
        NewGame();

        Assert.False(SystemSingleton<GM>.Instance.Loading);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        var info = GM.Service<UserInfoService>().GetUserInfo();
        // Comparing tuples checks all four ids in one assertion and reports them together when it
        // fails.
        Assert.Equal(("0", "PLY_0001", "WEA_0001", "map_1100"), (info.Id, info.PlayerId, info.MainWeaponId, info.LastMapId));
        Assert.Equal(("LV_001", 100, 50), (info.Level, info.HP, info.Stamina));
        Assert.Equal("Hero", info.Name);
        Assert.Equal("REGIONNAME_1100_FirstRegion", info.LastRegion);
        Assert.Equal(new Vector3(10, 0, 20), GM.Player.PlayerView.transform.position);
        Assert.Contains(GM.Service<HistoryService>().GetAllBigMapUserHasVisited(), v => v.Id == "map_1100");
        NoErrors();
    }

    /// <summary>
    /// Goes back to the service on every use, so a check made after a load does not rely on a value
    /// read before it.
    /// </summary>
    static UserInfo Info { get { return GM.Service<UserInfoService>().GetUserInfo(); } }

    static void MovePlayer(float x, float z)
    {
        // Only the stored last position changes, not the view's transform; a later save or load is
        // what makes the difference visible.
        GM.Service<UserInfoService>().SetLastPosition(new Vector3(x, 0, z));
    }

    /// A new game (with Steam running) at a saved position: position (30, 40) is in the auto slot, (50, 60) is not.
    void NewGameSavedAt30And40()
    {
        // Without this flag the save gate stays closed: BehindTheClosedGate boots without it and
        // gets an empty result from SaveGame.
        SteamManager.SetInitializedForTests(true);
        NewGame();
        MovePlayer(30, 40);
        GM.Storage.SaveGame(0);
        MovePlayer(50, 60);
    }

    /// Runs frames until the game runs again after a load.
    static void WaitForGame()
    {
        EngineLoop.Frame();
        // The first frame runs before the condition is tested, so a load started by the click has
        // a frame to begin; the 300-frame cap makes a load that never ends fail the asserts that
        // follow instead of hanging.
        for (int i = 0; i < 300 && (SystemSingleton<GM>.Instance.Loading || !(UIMan.Instance.CurrentScreen is UIBattle)); i++) EngineLoop.Frame();
        EngineLoop.Frames(5);
    }

    [Fact]
    public void ContinueRunsTheGameAtTheLastSave()
    {
        NewGameSavedAt30And40();

        // Booting back to the title drops the unsaved (50, 60), so Continue must read (30, 40)
        // from the auto slot.
        Boot();
        Host.Click("Continue");
        WaitForGame();

        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        Assert.Equal(("map_1100", 30f, 40f), (Info.LastMapId, Info.LastPositionX, Info.LastPositionZ));
        Assert.Equal(new Vector3(30, 0, 40), GM.Player.PlayerView.transform.position);
        NoErrors();

        // HP above the level's maximum, by a tattoo's HP +10 %, comes back whole.
        GM.Service<TattooService>().OpenAttribute("ATB_0011");
        GM.Service<TattooService>().OpenAttribute("ATB_0012");
        GM.Player.SetAllBuffFromTattoo();
        // The base maximum is 100 (see the new-game check); the two tattoo attributes raise it by
        // 10 % to 110, so 105 is above the level's maximum but within the buffed one and must
        // survive the reload unclipped.
        GM.Player.PlayerModel.Hp = 105;
        GM.Storage.SaveGame(0);
        Boot();
        Host.Click("Continue");
        WaitForGame();
        Assert.Equal((105f, 110f), (GM.Player.PlayerModel.Hp, GM.Player.PlayerModel.HpMax));
    }

    [Fact]
    public void SaveFromTheCampMenuWritesTheSlotFileAndTheRecords()
    {
        SteamManager.SetInitializedForTests(true);
        NewGame();
        GM.Service<ShopService>().TutorialComplete("TUT_BAD_STATUS");
        GM.Player.AddBadStatus("BAD_POISON");
        GM.Player.PlayerView.transform.position = new Vector3(12, 0, 34);
        Press(KeyCode.Escape, 5);
        Host.Click("OnClickSave");
        EngineLoop.Frames(5);
        var dialog = UIMan.Instance.GetHandler<UISaveGame>();
        // The save dialog offers only slots 1 to 3; the title's load dialog below also lists the
        // auto slot 0.
        Assert.Equal(new[] { 1, 2, 3 }, dialog.saveSlots.Select(s => s.slot));

        // Return confirms the first slot, slot 1, which is empty, so it is written without a
        // question.
        Press(KeyCode.Return, 5);
        var slots = GM.Storage.GetSaveSlotPreferences();
        Assert.Equal(("1", "Hero", "REGIONNAME_1100_FirstRegion", "00:00"), (slots[1].slotName, slots[1].playerName, slots[1].mission, slots[1].playHours));
        Assert.NotEmpty(slots[1].date);
        // Writing slot 1 also writes the auto slot with the same date.
        Assert.Equal(("Auto", slots[1].date), (slots[0].slotName, slots[0].date));
        Assert.Equal(GM.Sound.CurrentMusicId, PlayerPrefs.GetString("BGM1"));
        Assert.True(File.Exists(DbUtil.GetPath("vcredist_v1.dll")));
        // The saved X is 12, taken from the view's transform at save time.
        Assert.Equal(12f, Info.LastPositionX);

        GM.Player.PlayerView.transform.position = new Vector3(56, 0, 78);
        // Slot 1 now holds a save, so Return only opens a confirmation; nothing is written until
        // Yes, which is why X stays 12 until then.
        Press(KeyCode.Return, 5);
        Assert.Equal(12f, Info.LastPositionX);
        Host.Click("Yes");
        EngineLoop.Frames(5);
        Assert.Equal(56f, Info.LastPositionX);
        NoErrors();

        // The poison saved with the slot comes back when the game goes on from it.
        Boot();
        Host.Click("Continue");
        WaitForGame();
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.POISON));
        NoErrors();
    }

    [Fact]
    public void LoadFromTheTitleRunsTheGameAtTheChosenSlotButNotAtAnEmptyOne()
    {
        NewGameSavedAt30And40();
        GM.Storage.SaveGame(2);
        MovePlayer(70, 80);
        // The slots now hold: 0 = (70, 80), 1 empty, 2 = (50, 60), 3 empty.
        GM.Storage.SaveGame(0);

        Boot();
        Host.Click("LoadGame");
        EngineLoop.Frames(5);
        var dialog = UIMan.Instance.GetHandler<UISaveGame>();
        Assert.Equal(new[] { 0, 1, 2, 3 }, dialog.saveSlots.Select(s => s.slot));
        // Three Down presses from slot 0 reach the empty slot 3; choosing it loads nothing and the
        // camp screen stays.
        for (int i = 0; i < 3; i++) Press(KeyCode.DownArrow, 5);
        Press(KeyCode.Return, 5);
        Assert.IsType<UICamp>(UIMan.Instance.CurrentScreen);

        // One Up press moves to slot 2, whose (50, 60) is the position expected after the load.
        Press(KeyCode.UpArrow, 5);
        Press(KeyCode.Return, 5);
        WaitForGame();
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        Assert.Equal(new Vector3(50, 0, 60), GM.Player.PlayerView.transform.position);
        NoErrors();
    }

    [Fact]
    public void CheckpointsSaveTheAutoSlotWithThePositionWrittenFirst()
    {
        SteamManager.SetInitializedForTests(true);
        NewGame();
        var player = GM.Player.PlayerView;
        var savePoint = Object.FindObjectOfType<SavePointView>();
        player.transform.position = new Vector3(16, 0, 21);
        savePoint.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        player.transform.position = new Vector3(17, 0, 22);
        // The second trigger comes right after the first and is not saved, so the slot still reads
        // 16.
        savePoint.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        CrudFactory.LoadSlot(0);
        Assert.Equal(16f, Info.LastPositionX);

        // After 181 frames the same trigger saves again and the slot reads 17.
        EngineLoop.Frames(181);
        savePoint.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        CrudFactory.LoadSlot(0);
        Assert.Equal(17f, Info.LastPositionX);

        player.transform.position = new Vector3(18, 0, 23);
        GM.Tutorial.TutBlackSmith();
        CrudFactory.LoadSlot(0);
        Assert.Equal(18f, Info.LastPositionX);

        player.transform.position = new Vector3(19, 0, 24);
        GM.GameEvent.Controller.SaveCheckPoint();
        GM.GameEvent.EndEvent();
        CrudFactory.LoadSlot(0);
        Assert.Equal(19f, Info.LastPositionX);

        // Saving with a save point id stores that point's position and rotation, (10, 20, 90),
        // rather than the player's current (19, 24).
        GM.GameEvent.Controller.SaveGame("SP_1100_START");
        CrudFactory.LoadSlot(0);
        Assert.Equal((10f, 20f, 90f), (Info.LastPositionX, Info.LastPositionZ, Info.LastRotation));
        NoErrors();
    }

    [Fact]
    public void QuitToTheTitleThrowsAwayWhatWasNotSavedAndExitEndsTheGame()
    {
        NewGameSavedAt30And40();
        Press(KeyCode.Escape, 5);
        Host.Click("OnClickQuit");
        EngineLoop.Frames(5);
        Host.Click("Yes");
        EngineLoop.Frames(30);
        Assert.IsType<UIMainMenu>(UIMan.Instance.CurrentScreen);
        Assert.Equal(UIState.SHOW, UIMan.Instance.CurrentScreen.State);

        // The quit to the title discarded the unsaved (50, 60); Continue brings back the auto
        // slot's (30, 40).
        Host.Click("Continue");
        WaitForGame();
        Assert.Equal(new Vector3(30, 0, 40), GM.Player.PlayerView.transform.position);

        Press(KeyCode.Escape, 5);
        Host.Click("OnClickQuit");
        EngineLoop.Frames(5);
        Host.Click("Yes");
        EngineLoop.Frames(30);
        Host.Click("Exit");
        Assert.True(Application.IsQuitRequested);
        NoErrors();
    }

    [Fact]
    public void GameOverGoesBackToTheAutoSaveOrToTheTitle()
    {
        NewGameSavedAt30And40();
        Boot();
        Host.Click("Continue");
        WaitForGame();
        MovePlayer(50, 60);

        GM.Player.OnDamage(10000, false, true);
        // The game-over dialog is still absent at 170 frames after the fatal hit and shown by 190.
        EngineLoop.Frames(170);
        Assert.Null(UIMan.Instance.GetHandler<UIGameOver>());
        EngineLoop.Frames(20);
        Assert.Equal(UIState.SHOW, UIMan.Instance.GetHandler<UIGameOver>().State);
        Host.Click("BtnResetGame");
        WaitForGame();
        // Reset returns to the auto slot's (30, 40), not the (50, 60) set after Continue.
        Assert.Equal(new Vector3(30, 0, 40), GM.Player.PlayerView.transform.position);
        Assert.False(GM.Player.isDie);

        GM.Player.OnDamage(10000, false, true);
        EngineLoop.Frames(190);
        Host.Click("BtnReturnToMenu");
        EngineLoop.Frames(5);
        Host.Click("Yes");
        EngineLoop.Frames(30);
        Assert.IsType<UIMainMenu>(UIMan.Instance.CurrentScreen);
        NoErrors();
    }

    [Fact]
    public void BehindTheClosedGateNothingIsSavedAndTheSessionStaysUncommitted()
    {
        Boot();
        MovePlayer(30, 40);

        var data = GM.Storage.SaveGame(1);
        Assert.True(data.Empty);
        Assert.Null(data.date);
        Assert.False(GM.Storage.HasSaved());
        Assert.False(PlayerPrefs.HasKey("BGM1"));
        Assert.False(File.Exists(DbUtil.GetPath("vcredist_v1.dll")));

        // Reading the slot back still reports a first play: nothing was committed.
        CrudFactory.LoadSlot(0);
        Assert.True(GM.Service<UserInfoService>().IsFirstPlayTimes());
    }

    [Fact]
    public void AnAutoSaveCommitsTheSessionAndLaterWritesStayOpenUntilTheNextSave()
    {
        SteamManager.SetInitializedForTests(true);
        Boot();
        MovePlayer(30, 40);
        var info = Info;
        // 7384 seconds; the slot shows hours and minutes only, "02:03", dropping the 4 seconds.
        info.PlayHours = 2 * 3600 + 3 * 60 + 4;
        GM.Service<UserInfoService>().SaveUserInfo(info);

        var auto = GM.Storage.SaveGame(0);
        Assert.Equal(("Auto", "02:03", "Hero"), (auto.slotName, auto.playHours, auto.playerName));
        Assert.Equal(auto.ToString(), PlayerPrefs.GetString("PREF_SAVE_0"));
        Assert.Equal("BGM_MENU_THEME", PlayerPrefs.GetString("BGM0"));
        // The auto slot writes no slot file, unlike slot 1 in the camp-menu test.
        Assert.False(File.Exists(DbUtil.GetPath("vcredist_v0.dll")));
        Assert.True(GM.Storage.HasSaved());

        MovePlayer(50, 60);
        // Loading restores X = 30, discarding the later move, and copies the auto slot's BGM0 into
        // BGM.
        CrudFactory.LoadSlot(0);
        Assert.Equal(30f, Info.LastPositionX);
        Assert.Equal("BGM_MENU_THEME", PlayerPrefs.GetString("BGM"));
    }

    [Fact]
    public void NewGameThrowsAwayTheAutoSaveAndTheLoadedMusic()
    {
        SteamManager.SetInitializedForTests(true);
        Boot();
        MovePlayer(30, 40);
        GM.Storage.SaveGame(0);
        CrudFactory.LoadSlot(0);
        Assert.NotEmpty(PlayerPrefs.GetString("BGM"));

        // A new game clears the loaded music, the saved flag and the position, which goes back to
        // the start point (10, 20).
        Host.Click("NewGame");
        WaitForGame();
        Assert.Equal("", PlayerPrefs.GetString("BGM"));
        Assert.False(GM.Storage.HasSaved());
        Assert.Equal((10f, 20f), (Info.LastPositionX, Info.LastPositionZ));
    }
}
