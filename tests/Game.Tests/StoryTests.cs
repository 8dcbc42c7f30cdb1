using System.Linq;
using ObreBex;
using Steamworks;
using UnityEngine;
using Xunit;

/// The story jobs from a new game on map_1100 (rows in 80-story.sql, scripts in event/MQ, SQ, OBJ): the
/// opening at progress 0 (talk, cut scene, name entry), the elder beside the start point (event 8001 by ACTION,
/// then his own talk), the boss's DIE event 8002, the field's GROUP_CLEAR and DESTROY events 8003-8004 and the
/// ending's video, the two sub-quests that both want the elder.
public class StoryTests : GameTest
{
    static GameEventService Events { get { return GM.Service<GameEventService>(); } }
    static DialogueBox Box { get { return UIMan.Instance.GetHandler<DialogueBox>(); } }
    static bool Showing<T>() where T : UIManDialog { return UIMan.Instance.IsShowingDialog<T>(); }
    static bool Shown<T>() where T : UIManDialog { return UIMan.Instance.GetHandler<T>()?.State == UIState.SHOW; }
    static string SavedSlot { get { return PlayerPrefs.GetString(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, 0)); } }

    /// Confirm completes the typed line, a second Confirm closes it and lets the script go on.
    static void NextLine()
    {
        Press(KeyCode.Return, 3);
        Press(KeyCode.Return, 3);
    }

    static void Until(System.Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++) EngineLoop.Frame();
        Assert.True(done());
    }

    /// Interaction beside an NPC.
    static void TalkTo(string npcId)
    {
        GM.Player.PlayerView.transform.position = GM.Objects.GetView<NpcView>(npcId).transform.position + new Vector3(1, 0, 0);
        Press(KeyCode.E, 3);
    }

    /// The elder's request (event 8001) from progress 1: two lines and the basic control tutorial.
    static void DoElderRequest()
    {
        TalkTo("NPC_9001");
        NextLine();
        NextLine();
        Until(() => Shown<UITutBasicControl>());
        Press(KeyCode.Return, 3);
    }

    /// The opening from a new game up to its name entry.
    void OpeningToNameEntry()
    {
        NewGame(skipOpening: false);
        Until(() => Shown<DialogueBox>());
        NextLine();
        NextLine();
        Until(() => UICutScene.IsWaitingSubtitle && UIMan.Instance.GetHandler<UICutScene>().button.activeSelf);
        Press(KeyCode.Return, 3);
        Until(() => UIMan.Instance.GetHandler<UINameEntry>()?.State == UIState.SHOW);
    }

    [Fact]
    public void NpcsTalkWithTheirOwnScriptOrRunTheEventThatHoldsThemByInteraction()
    {
        NewGame();

        // No event holds the guide after the opening (NULL): Interaction runs his own script on his controller.
        var guide = GM.Objects.GetView<NpcView>("NPC_9002");
        Assert.Equal(EventTriggerType.NULL, guide.Model.TriggerType);
        TalkTo("NPC_9002");
        Assert.True(guide.LuaController.IsRunning);
        Until(() => Shown<DialogueBox>());
        Press(KeyCode.Return, 3);
        Assert.Equal(("Guide", "Go east."), (Box.Talker, Box.Content));
        Press(KeyCode.Return, 3);
        Until(() => !guide.LuaController.IsRunning && !Showing<DialogueBox>());

        // The elder is held by event 8001 (ACTION): Interaction beside him runs it.
        var elder = GM.Objects.GetView<NpcView>("NPC_9001");
        Assert.Equal(EventTriggerType.ACTION, elder.Model.TriggerType);
        TalkTo("NPC_9001");
        Assert.True(GM.GameEvent.Controller.IsRunning);
        Press(KeyCode.Return, 3);
        Assert.Equal(("Elder", "A beast roams the forest."), (Box.Talker, Box.Content));
        Press(KeyCode.Return, 3);
        Press(KeyCode.Return, 3);
        Assert.Equal("Leave it to me.", Box.Content);
        Press(KeyCode.Return, 3);
        Until(() => Shown<UITutBasicControl>());
        Assert.Equal("Basic controls", UIMan.Instance.GetHandler<UITutBasicControl>().Title);
        Assert.False(GM.GameEvent.Controller.IsRunning);
        Assert.Equal(2, GM.GameEvent.EventProgression);
        Assert.False(elder.LuaController.IsRunning);
        NoErrors();
    }

    /// A katana swing as the field's own callbacks make it (the Animator's state, its AtkEvent, the zone touching).
    static void Swing(Component target)
    {
        var state = ScriptableObject.CreateInstance<ActionStateMachine>();
        state.characterType = CharacterType.PLAYER;
        state.characterAction = CharacterAction.KATANA_1;
        state.OnStateEnter(GM.Player.PlayerView.AnimationViewComponent.Animator, default(AnimatorStateInfo), 0);
        GM.Player.PlayerView.ViewComponent<AnimEventViewComponent>().AtkEvent("ATK_0601");
        GM.Player.PlayerView.GetComponentsInChildren<AttackViewComponent>().Last().SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
    }

    [Fact]
    public void TheStoryGoesOnByPlayThroughTheBossTheOneTimeGroupAndThePotToItsVideo()
    {
        SteamManager.SetInitializedForTests(true);
        NewGame();
        Assert.Equal(1, GM.GameEvent.EventProgression);
        DoElderRequest();
        Assert.Equal(2, GM.GameEvent.EventProgression);
        Assert.Contains("Auto", SavedSlot);

        // The elder's request brought the whip boss. Worn down, she changes (her animator's Transforming, whose event
        // brings out her dragon form, not on the map when the events were scanned); its death is event 8002's.
        PlayerPrefs.DeleteKey(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, 0));
        var boss = GM.Objects.GetView<EnemyView>("EBT_0790");
        boss.BeHit(220f);
        EngineLoop.Frame();
        boss.SendMessage("OnTransformingToDragon");
        EngineLoop.Frames(3);
        GM.Objects.GetView<EnemyView>("EBT_0791").BeHit(5000f);
        Until(() => Shown<DialogueBox>());
        Assert.True(GM.Cam.IsFocusDone);
        Press(KeyCode.Return, 3);
        Assert.Equal("Well done, Hero.", Box.Content);
        Press(KeyCode.Return, 3);
        Until(() => !GM.GameEvent.Controller.IsRunning);
        Assert.Equal(3, GM.GameEvent.EventProgression);
        Assert.Contains("Auto", SavedSlot);
        Assert.True(Showing<UITutorialChangeWeapon>());
        Press(KeyCode.Return, 3);

        // Event 8002 brought the one-time group, whose clear the story now waits for: its big slime's fall runs
        // event 8003, whose end hands the story to the pot.
        // The elder's two sub-quest talks end two events more: each rescan of the story's triggers leaves one
        // listener for them, so the events below run once.
        for (int i = 0; i < 2; i++)
        {
            TalkTo("NPC_9001");
            Press(KeyCode.Return, 3);
            Press(KeyCode.Return, 3);
            Until(() => !GM.GameEvent.Controller.IsRunning);
        }
        var once = GM.Objects.GetView<EnemyGroupView>("EGR_0602");
        var pot = GM.Objects.GetView<GimmickView>("GMK_0601");
        Assert.Equal(EventTriggerType.GROUP_CLEAR, once.Model.TriggerType);
        Assert.False(pot.EventGimmick);
        // The slimes and the wolf cleared first leave the story waiting for this group still.
        foreach (var enemy in Object.FindObjectsOfType<EnemyView>().Where(e => e.Group.Model.Master.Id == "EGR_0601")) enemy.BeHit(5000f);
        EngineLoop.Frames(3);
        var slime = GM.Objects.GetView<EnemyView>("EBT_0603");
        for (int i = 0; i < 30 && !slime.IS_DEAD; i++) Swing(slime);
        Until(() => Shown<DialogueBox>());
        Press(KeyCode.Return, 3);
        Assert.Equal("The slimes are gone.", Box.Content);
        Press(KeyCode.Return, 3);
        Until(() => !GM.GameEvent.Controller.IsRunning);
        Assert.Equal(4, GM.GameEvent.EventProgression);
        Assert.Equal(EventTriggerType.NULL, once.Model.TriggerType);
        Assert.True(pot.EventGimmick);

        // Three swings break the pot: event 8004, which ends with the video (a fixed-length ending: its id names
        // nothing to play); the script waits for it, and a click ends it.
        for (int i = 0; i < 3; i++) Swing(pot);
        Until(() => Shown<DialogueBox>());
        Press(KeyCode.Return, 3);
        Assert.Equal("Something lay in the pot.", Box.Content);
        Press(KeyCode.Return, 3);
        Until(() => UIMan.Instance.CurrentScreen is UIVideo);
        EngineLoop.Frames(60);
        Assert.True(GM.GameEvent.Controller.IsRunning);
        Input.SetKey(KeyCode.Mouse0, true);
        EngineLoop.Frame();
        Input.SetKey(KeyCode.Mouse0, false);
        Until(() => !GM.GameEvent.Controller.IsRunning);
        Assert.False(UIVideo.IsPlaying);
        Assert.False(SystemSingleton<GM>.Instance.Loading);   // the same map goes on, not loaded again
        Assert.Equal(5, GM.GameEvent.EventProgression);
        EngineLoop.Frames(5);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        NoErrors();
    }

    [Fact]
    public void DialogueTypesAndClosesOnConfirmAndTheCutSceneFadeBannerAndDragonSceneRelease()
    {
        NewGame(skipOpening: false);
        Assert.IsType<UIScenario>(UIMan.Instance.CurrentScreen);
        Until(() => Shown<DialogueBox>());
        Assert.Equal(GameEventController.CoroutineState.TALK, GM.GameEvent.Controller.coroutineState);
        Assert.True(Box.Content.Length < "At last, you are awake.".Length);
        EngineLoop.Frames(60);
        Assert.Equal(("Guide", "At last, you are awake."), (Box.Talker, Box.Content));
        Press(KeyCode.Return, 3);
        Press(KeyCode.Return, 3);
        Assert.Equal("Tell me your name.", Box.Content);
        Press(KeyCode.Return, 3);

        // The cut scene: its subtitle can't be skipped before it has shown, then Confirm lets the script go on.
        Until(() => Showing<UICutScene>());
        var cut = UIMan.Instance.GetHandler<UICutScene>();
        Assert.Equal("CUT_8000", cut.ImageId);
        Press(KeyCode.Return, 3);
        Assert.True(UICutScene.IsWaitingSubtitle);
        Until(() => cut.button.activeSelf);
        Assert.Equal("Long ago, the sword broke into five.", cut.Subtitle);
        Press(KeyCode.Return, 3);
        Until(() => Showing<UINameEntry>());
        Assert.False(Showing<UICutScene>());

        Host.Click("OnOK");
        EngineLoop.Frames(2);
        Host.Click("Yes");
        Until(() => Shown<DialogueBox>());
        NextLine();
        Until(() => !GM.GameEvent.Controller.IsRunning);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        Assert.Equal("First Meadow", UIMan.Instance.GetHandler<UIDialogRegionName>().NameEN);
        EngineLoop.Frames(6 * 60 + 5);
        Assert.False(Showing<UIDialogRegionName>());

        // The dragon scene takes the five dragon items and holds the game's time until it has played (33.5 s).
        foreach (var item in GlobalDefine.DRAGON_ITEMS) GM.Service<ItemService>().ReceiveItem(item, 1);
        UIMan.Instance.ShowDialog<UIDragonCutscene>(new object[0]);
        EngineLoop.Frames(2);
        Assert.All(GlobalDefine.DRAGON_ITEMS, item => Assert.Equal(0, GM.Service<ItemService>().GetUserItem(item).Amount));
        Assert.Equal(0f, GM.TimeManager.TIMESCALE);
        EngineLoop.Frames(60 * 33);
        Assert.True(Showing<UIDragonCutscene>());
        EngineLoop.Frames(60);
        Assert.False(Showing<UIDragonCutscene>());
        Assert.Equal(1f, GM.TimeManager.TIMESCALE);
        NoErrors();
    }

    [Fact]
    public void TheBlacksmithsFirstTalkShowsHisPagedTutorialThenTheWeaponTutorialThenHisScript()
    {
        NewGame();

        // The blacksmith's first talk: his paged tutorial from MasterTutorial/MasterTutorialData, the weapon
        // tutorial after it, then his own script.
        var smith = GM.Objects.GetView<NpcView>("NPC_0601");
        TalkTo("NPC_0601");
        EngineLoop.Frames(2);
        var tutorial = UIMan.Instance.GetHandler<UITutorial>();
        Assert.True(UITutorial.IsShowing);
        Assert.Equal("Strengthen your weapons.", tutorial.Message);
        Host.Click("BtnNext");
        Assert.Equal("Upgrades need materials.", tutorial.Message);
        Host.Click("BtnNext");
        Until(() => Shown<UITutorialWeapon>());
        Assert.False(UITutorial.IsShowing);
        Assert.False(smith.LuaController.IsRunning);
        Press(KeyCode.Return, 3);
        Assert.True(smith.LuaController.IsRunning);
        Assert.True(GM.Service<ShopService>().TutorialComplete("TUT_BLACK_SMITH"));
        NoErrors();
    }

    [Fact]
    public void TheOpeningsNameEntryTakesLettersAndSavesTheNameTheStoryThenSpeaks()
    {
        OpeningToNameEntry();
        var entry = UIMan.Instance.GetHandler<UINameEntry>();
        Assert.Equal("Edge", entry.NameInput);
        for (int i = 0; i < 4; i++) Press(KeyCode.Backspace, 2);
        Input.TypeText("Ka");
        EngineLoop.Frames(2);
        Host.Click("OnCharacterClick", "i");
        Assert.Equal("Kai", entry.NameInput);

        Host.Click("OnOK");
        EngineLoop.Frames(2);
        Host.Click("No");
        EngineLoop.Frames(2);
        Assert.True(UINameEntry.Waiting);
        Host.Click("OnOK");
        EngineLoop.Frames(2);
        Host.Click("Yes");
        Until(() => Shown<DialogueBox>());
        Assert.False(Showing<UINameEntry>());
        Assert.Equal("Kai", GM.Service<UserInfoService>().GetUserInfo().Name);
        Press(KeyCode.Return, 3);
        Assert.Equal("Welcome, Kai.", Box.Content);
        NoErrors();
    }

    [Fact]
    public void MainEventsActivateAtTheirStartProgressAndSubEventsInsideTheirRangeAtTheirQuestsStep()
    {
        NewGame();
        Assert.Equal(new[] { false, true, false }, new[] { "8000", "8001", "8002" }.Select(Events.IsGameEventActive));
        Assert.False(Events.IsSubGameEventActive("9101"));

        Events.SaveEventProgression(2);
        Assert.Equal(new[] { true, false, true }, new[] { "9101", "9102", "9201" }.Select(Events.IsSubGameEventActive));
        Events.SaveSubQuestProgression("SQ_9001", 1);
        Assert.Equal(new[] { false, true }, new[] { "9101", "9102" }.Select(Events.IsSubGameEventActive));
        Events.SaveSubQuestProgression("SQ_9001", -1);
        Assert.False(Events.IsSubGameEventActive("9101"));
        Events.SaveEventProgression(9);
        Assert.False(Events.IsSubGameEventActive("9201"));
    }

    [Fact]
    public void AnNpcHeldByOneSubQuestPassesToTheOtherOnlyWhenThatQuestsStepEndsAndSubEventsWriteOnlyTheirQuest()
    {
        SteamManager.SetInitializedForTests(true);
        NewGame();
        DoElderRequest();
        PlayerPrefs.DeleteKey(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, 0));

        // At progress 2 both quests want the elder; the wanderer's quest has him first.
        TalkTo("NPC_9001");
        Press(KeyCode.Return, 3);
        Assert.Equal("Go and see the wanderer.", Box.Content);
        Press(KeyCode.Return, 3);
        Until(() => !GM.GameEvent.Controller.IsRunning);
        Assert.Equal((1, 0, 2), (Events.GetSubEventProgression("SQ_9001"), Events.GetSubEventProgression("SQ_9002"), GM.GameEvent.EventProgression));
        Assert.Equal(EventTriggerType.ACTION, GM.Objects.GetView<NpcView>("NPC_9003").Model.TriggerType);

        TalkTo("NPC_9001");
        Press(KeyCode.Return, 3);
        Assert.Equal("Find me some herbs.", Box.Content);
        Press(KeyCode.Return, 3);
        Until(() => !GM.GameEvent.Controller.IsRunning);
        Assert.Equal((1, 1, 2), (Events.GetSubEventProgression("SQ_9001"), Events.GetSubEventProgression("SQ_9002"), GM.GameEvent.EventProgression));
        Assert.Equal("", SavedSlot);
    }

    [Fact]
    public void EachTutorialShowsOnceSavesACheckpointAndClosesOnConfirm()
    {
        SteamManager.SetInitializedForTests(true);
        NewGame();
        var shows = new (System.Action show, System.Type dialog)[]
        {
            (GM.GameEvent.Controller.ShowTutorialBasicCombat, typeof(UICustomTutorial)),
            (GM.GameEvent.Controller.ShowTutorialWeaponChange, typeof(UITutorialChangeWeapon)),
            (GM.GameEvent.Controller.ShowTutorialStore, typeof(UITutorialBasic)),
            (GM.Tutorial.TutorialItem, typeof(UITutorialItem)),
        };
        foreach (var (show, dialog) in shows)
        {
            PlayerPrefs.DeleteKey(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, 0));
            show();
            EngineLoop.Frames(3);
            Assert.True(UIMan.Instance.IsShowingDialog(dialog), dialog.Name);
            Assert.Contains("Auto", SavedSlot);
            Assert.Equal(0f, GM.TimeManager.TIMESCALE);
            for (int i = 0; i < 2 && UIMan.Instance.IsShowingDialog(dialog); i++) Press(KeyCode.Return, 3);
            Assert.False(UIMan.Instance.IsShowingDialog(dialog), dialog.Name);

            PlayerPrefs.DeleteKey(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, 0));
            show();
            EngineLoop.Frames(3);
            Assert.False(UIMan.Instance.IsShowingDialog(dialog), dialog.Name);
            Assert.Equal("", SavedSlot);
        }
        Assert.Equal(1f, GM.TimeManager.TIMESCALE);
    }

    [Fact]
    public void TheNameKeepsAtMostTenCharactersAndAnEmptyNameIsRefused()
    {
        NewGame();
        GM.GameEvent.Controller.ShowNameEntry();
        EngineLoop.Frames(3);
        var entry = UIMan.Instance.GetHandler<UINameEntry>();
        foreach (var c in "wordsmith!") entry.OnCharacterClick(c.ToString());
        Assert.Equal("Edgewordsm", entry.NameInput);

        for (int i = 0; i < 10; i++) Press(KeyCode.Backspace, 2);
        Assert.Equal("", entry.NameInput);
        entry.OnCharacterClick(" ");
        Host.Click("OnOK");
        EngineLoop.Frames(2);
        Assert.Equal("", entry.NameInput);
        Assert.False(Showing<UIPopupDialog>());
        Assert.True(UINameEntry.Waiting);
    }
}
