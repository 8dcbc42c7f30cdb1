/*
 * Lazily builds a fixed set of manager components once and hands them out through static
 * properties, each of which runs Init first, so touching any one of them creates them all. Init
 * creates every manager through CreateManager, which reuses an instance already in the scene or
 * creates one from a bare GameObject or a Resources prefab, and then creates the SF service
 * locator. Run moves the player onto the map stored in the user info: it either refreshes the
 * player in place on the same map root or starts the LoadGame coroutine, which moves through
 * scene, player, map, objects, camera, UI and events in order. GameConfigManager applies saved
 * screen, controller and language settings in Awake.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;
using ObreBex;
using System.Collections.Generic;
using System;

[Startup(StartupType.PREFAB)]
public class GM : SystemSingleton<GM>
{
    /// <summary>
    /// Prefab lookup prefix for CreateManager, so a prefab-type manager SoundManager is loaded from
    /// "Managers/SoundManager".
    /// </summary>
    private const string MANAGER_PREFAB_FOLDER = "Managers/";
    /// <summary>
    /// Set when Run starts work. It is cleared when the same-map refresh returns or when LoadGame
    /// finishes, and Run ignores calls while it is set.
    /// </summary>
    private bool loading;

    /// <summary>
    /// Backing fields are static but are filled only by Init, so they stay null until the first
    /// property access or Init call.
    /// </summary>
    private static MapObjectManager _mapObjectManager;
    private static ObjectPoolManager _objectPoolingManager;
    private static StorageManager _storage;
    private static SoundManager _sound;
    private static GameEventManager _gameEvent;
    private static ObjectManager _objects;
    private static PlayerManager _player;
    private static MapManager _mapMamager;
    private static CameraManager _camManager;
    private static GameConfigManager _gameConfig;
    private static ProfilerManager _profilerManager;
    private static ResManager _resourceManager;
    private static ControllerManager _controllerManager;
    private static CombatManager _combatManager;
    private static EffectManager _effectManager;
    private static UIManager _uiManager;
    private static TimeManager _timeManager;
    private static SF _sf;
    private static TeleportManager _teleport;
    private static TutorialManager _tutorial;
    private static SteamFeatureManager _steamFeatureManager;
    /// <summary>
    /// Every accessor below follows this pattern: Init is called first and returns at once after
    /// the first full run, because _isReady is then true.
    /// </summary>
    public static MapObjectManager MapObjectManager
    {
        get
        {
            Instance.Init();

            return _mapObjectManager;
        }
    }
    public static ObjectPoolManager ObjectPoolingManager
    {
        get
        {
            Instance.Init();

            return _objectPoolingManager;
        }
    }
    public static StorageManager Storage
    {
        get
        {
            Instance.Init();

            return _storage;
        }
    }
    public static SoundManager Sound
    {
        get
        {
            Instance.Init();

            return _sound;
        }
    }
    public static GameEventManager GameEvent
    {
        get
        {
            Instance.Init();

            return _gameEvent;
        }
    }
    public static ObjectManager Objects
    {
        get
        {
            Instance.Init();

            return _objects;
        }
    }
    public static PlayerManager Player
    {
        get
        {
            Instance.Init();

            return _player;
        }
    }
    public static MapManager Map
    {
        get
        {
            Instance.Init();

            return _mapMamager;
        }
    }
    public static CameraManager Cam
    {
        get
        {
            Instance.Init();

            return _camManager;
        }
    }
    public static GameConfigManager GameConfig
    {
        get
        {
            Instance.Init();

            return _gameConfig;
        }
    }
    public static ProfilerManager Profiler
    {
        get
        {
            Instance.Init();

            return _profilerManager;
        }
    }
    public static ResManager Res
    {
        get
        {
            Instance.Init();

            return _resourceManager;
        }
    }
    public static ControllerManager Controller
    {
        get
        {
            Instance.Init();

            return _controllerManager;
        }
    }
    public static CombatManager Combat
    {
        get
        {
            Instance.Init();

            return _combatManager;
        }
    }
    public static EffectManager Effect
    {
        get
        {
            Instance.Init();

            return _effectManager;
        }
    }
    public static TimeManager TimeManager
    {
        get
        {
            Instance.Init();

            return _timeManager;
        }
    }
    public static UIManager UI
    {
        get
        {
            Instance.Init();

            return _uiManager;
        }
    }
    public static TeleportManager Teleport
    {
        get
        {
            Instance.Init();

            return _teleport;
        }
    }
    public static TutorialManager Tutorial
    {
        get
        {
            Instance.Init();

            return _tutorial;
        }
    }
    public static SteamFeatureManager SteamFeatureManager
    {
        get
        {
            Instance.Init();
            return _steamFeatureManager;
        }
    }

    /// <summary>
    /// _isReady guards Init. _sfReady separately guards the service locator, so Service and
    /// ResetService can create SF without building every manager.
    /// </summary>
    private bool _isReady = false;
    private bool _sfReady = false;
    /// <summary>
    /// Consumed once by InitEvents: when true, EndEvent is skipped and the flag is set back to
    /// false.
    /// </summary>
    private bool _isSkipEvent = false;
    /// <summary>
    /// While true, Run does nothing. LoadGame sets it back to false when it completes.
    /// </summary>
    private bool _gameOver = false;
    private bool resetCameraOnloaded = false;
    public bool Loading
    {
        get
        {
            return loading;
        }
        set
        {
            loading = value;
        }
    }

    public bool IsReady
    {
        get
        {
            return _isReady;
        }
        set
        {
            _isReady = value;
        }
    }

    public bool IsSkipEvent
    {
        get
        {
            return _isSkipEvent;
        }
        set
        {
            _isSkipEvent = value;
        }
    }

    public bool GameOver
    {
        get
        {
            return _gameOver;
        }
        set
        {
            _gameOver = value;
        }
    }

    public bool ResetCameraOnloaded
    {
        get
        {
            return resetCameraOnloaded;
        }

        set
        {
            resetCameraOnloaded = value;
        }
    }

    /// <summary>
    /// Each manager is created and has its Init called before the next one is created. _isReady is
    /// set only after every manager and the service locator exist.
    /// </summary>
    public override void Init()
    {
        if (_isReady)
        {
            return;
        }

        _storage = CreateManager<StorageManager>().Init();
        _sound = CreateManager<SoundManager>().Init();
        _gameEvent = CreateManager<GameEventManager>().Init();
        _objects = CreateManager<ObjectManager>().Init();
        _player = CreateManager<PlayerManager>().Init();
        _mapMamager = CreateManager<MapManager>().Init();
        _camManager = CreateManager<CameraManager>().Init();
        _gameConfig = CreateManager<GameConfigManager>().Init();
        _profilerManager = CreateManager<ProfilerManager>().Init();
        _resourceManager = CreateManager<ResManager>().Init();
        _controllerManager = CreateManager<ControllerManager>().Init();
        _combatManager = CreateManager<CombatManager>().Init();
        _effectManager = CreateManager<EffectManager>().Init();
        _uiManager = CreateManager<UIManager>().Init();
        _timeManager = CreateManager<TimeManager>().Init();
        _mapObjectManager = CreateManager<MapObjectManager>().Init();
        _objectPoolingManager = CreateManager<ObjectPoolManager>().Init();
        _teleport = CreateManager<TeleportManager>().Init();
        _tutorial = CreateManager<TutorialManager>().Init();
        _steamFeatureManager = CreateManager<SteamFeatureManager>().Init();
        // Goes through the guarded method, so a locator already created by an earlier Service call
        // is kept.
        InitService();

        _isReady = true;
    }

    public void InitService()
    {
        if (_sfReady)
        {
            return;
        }

        // Init's return value is stored, as with the managers, and _sfReady is set after it so
        // later calls reuse this instance.
        _sf = CreateManager<SF>().Init();

        _sfReady = true;
    }

    /// <summary>
    /// Only InitService is run, not the full manager Init. The lookup or creation of T is left to
    /// SF.Get.
    /// </summary>
    public static T Service<T>()
        where T : new()
    {
        Instance.InitService();

        return _sf.Get<T>();
    }

    /// <summary>
    /// Ensures the locator exists before resetting it, so the call is valid even before any service
    /// was requested.
    /// </summary>
    public static void ResetService()
    {
        Instance.InitService();

        _sf.Reset();
    }

    /// <summary>
    /// Resolves a manager in this order: an existing scene object, then a new GameObject or a
    /// prefab chosen by the type's StartupAttribute, and finally parenting under the object named
    /// by that attribute.
    /// </summary>
    private T CreateManager<T>()
        where T : MonoBehaviour
    {
        // Because manager starts null, the check below always passes and resolution always begins
        // with the scene search.
        T manager = null;

        if (manager == null)
        {
            // An instance found in the scene is returned as it is, with no prefab load and no
            // reparenting.
            manager = FindObjectOfType<T>();

            if (manager == null)
            {
                // Inherited attributes count, and only the first one is read. A type without the
                // attribute is created as NORMAL and parented under GM.
                var attr = typeof(T).GetCustomAttributes(typeof(StartupAttribute), true);
                StartupType type = StartupType.NORMAL;
                Type parentType = typeof(GM);

                if (attr != null && attr.Length > 0)
                {
                    StartupAttribute stAttr = (StartupAttribute)attr[0];
                    type = stAttr.Type;
                    parentType = stAttr.ParentType;
                }

                if (type == StartupType.NORMAL)
                {
                    // The new GameObject is named after the type, for example "TimeManager".
                    manager = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                else
                {
                    var pref = Resources.Load(MANAGER_PREFAB_FOLDER + typeof(T).Name);

                    if (pref != null)
                    {
                        // Unity names clones with a "(Clone)" suffix, and the rename restores the
                        // plain type name.
                        manager = (Instantiate(pref) as GameObject).GetComponent<T>();
                        manager.name = typeof(T).Name;
                    }
                    else
                    {
                        // When the prefab is missing, the error is logged and manager is still
                        // null at this point.
                        Debug.LogError(string.Format("Manager {0} could not be found, make sure you have put prefab into resources with the right name!", typeof(T).Name));
                    }
                }

                // An attribute whose ParentType is null leaves the manager at the scene root.
                if (parentType != null)
                {
                    var parent = FindObjectOfType(parentType) as MonoBehaviour;
                    if (parent == null)
                    {
                        Debug.LogError("Parent object could not be found, make sure you have initial parent object before!");
                    }
                    else
                    {
                        manager.transform.SetParent(parent.transform);
                    }
                }
            }
        }
        return manager;
    }

    /// <summary>
    /// Opens the main menu after all managers exist.
    /// </summary>
    public void StartGame()
    {
        StartCoroutine(InternalStartGame());
    }

    private IEnumerator InternalStartGame()
    {
        // Sets LeanTween's capacity to 800 simultaneous tweens before any manager can start one.
        LeanTween.init(800);
        Init();
        // Waits one frame after the managers are created before the main menu is shown.
        yield return null;
        UIMan.Instance.ShowScreen<UIMainMenu>();
    }

    /// <summary>
    /// Skips the main menu and goes straight into Run with the optional callback.
    /// </summary>
    public void StartGameDebugMode(Action<UserInfo> action = null)
    {
        StartCoroutine(InternalStartGameDebugMode(action));
    }

    private IEnumerator InternalStartGameDebugMode(Action<UserInfo> action = null)
    {
        LeanTween.init(800);
        Init();
        yield return null;
        Instance.Run(action);
    }

    /// <summary>
    /// Enters or refreshes the map stored in the current user info. Calls made while loading or
    /// after game over are ignored.
    /// </summary>
    public void Run(Action<UserInfo> action = null)
    {
        if (loading || _gameOver)
        {
            return;
        }
        loading = true;
        UserInfo userInfo = Service<UserInfoService>().GetUserInfo();
        if (action != null)
        {
            // The callback gets the user info before LastMapId is read, so it can change which map
            // and position are used.
            action(userInfo);
        }
        Map.SetData(userInfo.LastMapId);
        // The full load is skipped only when the map root equals the one recorded by the last full
        // load. ClearParam resets that record.
        if (lastestMapRoot == Map.mapdata.mapRoot)
        {
            // The active scene must be past build index 1 and the player must not be dead. In any
            // other case the code falls through to a full load.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > 1 && Player.PlayerView.CurrentAction != CharacterAction.DIE)
            {
                Player.SetData(userInfo);

                GameEvent.LockBGM = false;
                // In teleport travel on the same map, the camera and teleporter are moved to the
                // saved position and the return plays without teleporter setup.
                if (Player.currentTeleSate == PlayerManager.TeleState.Traveling)
                {
                    Cam.LockAtPosition(userInfo.LastPositionX, userInfo.LastPositionZ);

                    Vector3 pos = new Vector3(userInfo.LastPositionX, userInfo.LastPositionY, userInfo.LastPositionZ);
                    Teleport.transform.position = pos;
                    this.CloudTeleportReturn(false);

                    Teleport.StartLocalLoading();
                }
                else
                {
                    if (this.ResetCameraOnloaded == true)
                    {
                        Cam.LockAtPosition(userInfo.LastPositionX, userInfo.LastPositionZ);
                        Cam.Enable(true);
                    }
                }

                // Clearing the flag here ends the in-place path; the full-load path clears it only
                // at the end of LoadGame.
                loading = false;
                return;
            }
        }

        // Recorded before loading starts, so the next Run compares against this map root.
        this.lastestMapRoot = Map.mapdata.mapRoot;

        MapObjectManager.ResetMapObject();
       
        // Only starts the coroutine. The statements below run in the same call, before any loading
        // has happened.
        StartCoroutine(LoadGame(userInfo));
        Service<HistoryService>().AddUserVisitedBigMap(userInfo.LastMapId);
        GameEvent.LockBGM = false;
        PlayDefaultMusic(userInfo.LastMapId);
    }

    /// <summary>
    /// Plays the BGM name stored in PlayerPrefs, and nothing when that string is empty, as it is
    /// right after NewGame.
    /// </summary>
    public void PlayDefaultMusic(string mapId)
    {
        string curBGMName = PlayerPrefs.GetString(GlobalDefine.CUR_LAST_BGM);
        if (!string.IsNullOrEmpty(curBGMName))
        {
            Sound.InstantPlayMusic(curBGMName);
        }
    }

    /// <summary>
    /// Each stage starts a load and then yields once per frame until that subsystem's busy flag
    /// clears, so later stages can rely on earlier ones.
    /// </summary>
    private IEnumerator LoadGame(UserInfo userInfo)
    {
        Logger.Log("Begin load game...");

        UIMan.Loading.Show(true, true);

        // In teleport travel the current player view object is destroyed before the scene change.
        if (Player.currentTeleSate == PlayerManager.TeleState.Traveling)
        {
            Destroy(Player.PlayerView.gameObject);
        }

        Logger.Log("Loading Game scene...");
        // Loads the "Game" scene with UIBattle as the accompanying handler, then polls
        // IsLoadingUnityScene.
        UIMan.Instance.LoadUnityScene("Game", typeof(UIBattle));

        while (UIMan.Instance.IsLoadingUnityScene)
        {
            Logger.Log("Loading Game scene...x");
            yield return null;
        }

        Logger.Log("Loading Player object...");
        // LoadPlayer is called with the user info, and user data is applied through SetData only
        // after IsLoading clears.
        Player.LoadPlayer(userInfo);

        while (Player.IsLoading)
        {
            yield return null;
        }

        Logger.Log("Load user data...");
        Player.SetData(userInfo);

        Logger.Log("Loading map...");
        // The map is loaded around the player's transform, so it must come after the player is
        // loaded.
        Map.LoadMap(Player.PlayerView.transform, true);

        while (Map.IsLoadScene)
        {
            yield return null;
        }

       
        // Runs after the map scene has loaded and before map objects are placed.
        Map.InitTileMatrix();
        Logger.Log("Loading object on map...");
        Objects.LoadMap(userInfo.LastMapId);

        while (Objects.IsLoading)
        {
            yield return null;
        }


        Logger.Log("Setting camera...");
        Cam.SetUp();
        if (this.ResetCameraOnloaded == true)
        {
            Cam.LockAtPosition(userInfo.LastPositionX, userInfo.LastPositionZ);
            Cam.Enable(true);
        }
        // Waits one frame after camera setup before binding the battle UI.
        yield return null;

        Logger.Log("Binding battle UI...");
        UIMan.Instance.GetHandler<UIBattle>().Binding();

        Player.IsInSafeZone = false;
        UIMan.Loading.Hide();

        Logger.Log("Loading event data...");
        // Events start only after the loading screen is hidden.
        InitEvents(userInfo);
        if (Player.currentTeleSate == PlayerManager.TeleState.Traveling)
        {
            Cam.Enable(false);
            // Passes true, so unlike the same-map path the teleporter is set up and the player is
            // put into its idle cloud state.
            this.CloudTeleportReturn(true);
        }

        // The fade-in runs only when the cover colour is fully opaque.
        if (UIMan.Instance.GetCoverColor().a == 1)
        {
            GameEvent.Controller.FadeIn(1);
        }

        // Clearing loading here lets Run accept calls again. Game over and fighting state are also
        // reset for the new map.
        loading = false;
        _gameOver = false;
        GameEvent.Fighting = false;
        Logger.Log("Initial completed! The game is now running...");

        if (UIManExt.IsJumpInHouse == false)
        {
            // Stores the player's ground position as x and z in a Vector2, unless IsJumpInHouse is
            // set.
            UIManExt.lastPosition = new Vector2(Player.PlayerView.transform.position.x, Player.PlayerView.transform.position.z);
        }
    }

    /// <summary>
    /// diffMap is true after a full load and false for a same-map return. Only the first case runs
    /// teleporter setup and the idle cloud pose.
    /// </summary>
    private void CloudTeleportReturn(bool diffMap)
    {
        if (diffMap) {
            Teleport.Setup();
            Player.PlayerView.InIdleCloud();
        }
        Teleport.PlayerReadyDown();
        Teleport.ComeBack(false);
    }

    public void InitEvents(UserInfo userInfo)
    {
        // Scheduled tasks run before the event state is reset.
        GameEvent.ExecuteSchueduledTask();
        GameEvent.Reset();

        if (!IsSkipEvent)
        {
            GameEvent.EndEvent();
        }
        else
        {
            IsSkipEvent = false;
        }
    }


    /// <summary>
    /// Clears the user info, the stored BGM name and the slot 0 pref, then resets storage and the
    /// event cache before running. Because the BGM pref is now empty, no music starts.
    /// </summary>
    public void NewGame()
    {
        Service<UserInfoService>().Reset();
        PlayerPrefs.SetString(GlobalDefine.CUR_LAST_BGM, string.Empty);
        PlayerPrefs.SetString(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, 0), string.Empty);
        Storage.NewGame();
        GameEvent.ClearCache();
        this.Run();
    }

    public void Continue()
    {
        // Only asks Storage to load slot 0; Run is not called here.
        Storage.LoadGame(0);
    }

    /// <summary>
    /// testPrototype is read only in Start, so changing it afterwards does not start or stop
    /// RunTest.
    /// </summary>
    public void PlayPrototype()
    {
        this.testPrototype = true;
    }
    public void StopPrototype()
    {
        this.testPrototype = false;
    }

    /// <summary>
    /// Map root of the last full load, compared by Run to choose between an in-place refresh and a
    /// full load.
    /// </summary>
    private string lastestMapRoot = string.Empty;
    

    private void Start()
    {
        if (testPrototype)
        {
            StartCoroutine(RunTest());
        }
    }

    public bool testPrototype = false;
    private IEnumerator RunTest()
    {
        Player.LoadPlayer(Service<UserInfoService>().GetUserInfo());
        // Waits for PlayerView to exist instead of the IsLoading flag used by LoadGame.
        while (Player.PlayerView == null)
        {
            yield return null;
        }
        Cam.SetUp();
        yield break;
    }

    /// <summary>
    /// Uses the field directly without Init, so it assumes the managers were already created.
    /// </summary>
    public void PauseGame(bool pause)
    {
        if (pause)
        {
            _timeManager.Pause();
        }
        else
        {
            _timeManager.Resume();
        }
    }

    /// <summary>
    /// Forgets the last map root, so the next Run always does a full load.
    /// </summary>
    public void ClearParam()
    {
        this.lastestMapRoot = string.Empty;
    }
}

/// <summary>
/// Holds the game language and applies saved display and controller settings when the component
/// wakes.
/// </summary>
public class GameConfigManager : MonoBehaviour, IManager<GameConfigManager>
{

    private GameLanguge language;

    public bool IsReady
    {
        get;
        set;
    }

    public Action OnChangeLanguage
    {
        get;
        set;
    }

    /// <summary>
    /// Assigning a value starts CompleteChangeLanguage only if a listener is set at that moment.
    /// </summary>
    public GameLanguge Language
    {
        get
        {
            return language;
        }
        set
        {
            language = value;
            if (OnChangeLanguage != null)
            {
                StartCoroutine(CompleteChangeLanguage());
            }
        }
    }

    /// <summary>
    /// Returns this instance in both branches. The real setup runs in Awake, which Unity calls
    /// while the component is added or instantiated, before CreateManager returns.
    /// </summary>
    public GameConfigManager Init()
    {
        if (IsReady)
        {
            return this;
        }
        return this;
    }

    private void Awake()
    {
        InitConfigSystem();
    }

    private void InitConfigSystem()
    {
        // On first launch, a default settings string is written and saved, so the parse below
        // always has data.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalDefine.GAME_SETTING)))
        {
            GameSettingData setting = new GameSettingData
            {
                FullScreen = 0,
                Resolution = 0,
                Brightness = 1f,
                Language = 1,
                AllSound = 0,
                BGMVolume = 1f,
                SEVolume = 1f,
                ControllType = 0,
                GamepadPattern = 0,
                KeyboardPattern = 0
            };

            PlayerPrefs.SetString(GlobalDefine.GAME_SETTING, setting.ToString());
            PlayerPrefs.Save();
        }

        var settingData = new GameSettingData(PlayerPrefs.GetString(GlobalDefine.GAME_SETTING));



        #region FIXING RESOLUTIONS
        // Candidate resolutions, largest first. The saved Resolution index refers to this list
        // after it is narrowed below.
        List<Vector2> resolutions = new List<Vector2>()
        { 
            new Vector2(1920f, 1080f),
            new Vector2(1600f, 900f),
            new Vector2(1366f, 768f),
            new Vector2(1280f, 720f)
        };

        var resolusionCount = Screen.resolutions.Length;
        var screenResolutions = Screen.resolutions;

        List<int> appropriateResolutionId = new List<int>();
        // For each display mode, the first matching candidate not yet recorded is added. The scan
        // stops once all four candidates are found.
        for (int i = 0; i < resolusionCount; i++)
        {
            for (int j = 0; j < resolutions.Count; j++)
            {
                var re = resolutions[j];
                if (re.x == screenResolutions[i].width && re.y == screenResolutions[i].height)
                {
                    if (!appropriateResolutionId.Contains(j))
                    {
                        appropriateResolutionId.Add(j);
                        break;
                    }
                }
            }
            if (appropriateResolutionId.Count == 4)
            {
                break;
            }
        }

        // When no candidate matches the display, only the last entry, 1280x720, is kept.
        if (appropriateResolutionId.Count == 0)
        {
            appropriateResolutionId.Add(resolutions.Count - 1);
        }

        // Iterates backwards so RemoveAt does not shift indices still to be checked. If the
        // display offers 1366x768 and 1920x1080, the list becomes [1920x1080, 1366x768].
        for (int i = resolutions.Count - 1; i >= 0; i--)
        {
            if (!appropriateResolutionId.Contains(i))
            {
                resolutions.RemoveAt(i);
                appropriateResolutionId.Remove(i);
            }
        }
        #endregion

        // A stored FullScreen value of 0 means fullscreen; any other value means windowed.
        Screen.fullScreen = settingData.FullScreen == 0;
        GM.Controller.GamepadPattern = settingData.GamepadPattern;
        GM.Controller.CurrentController = (ControllerType)settingData.ControllType;
        // A saved index beyond the narrowed list falls back to the last entry.
        Vector2 resolution = resolutions[Mathf.Clamp(settingData.Resolution, 0, resolutions.Count - 1)];
        // Applies the chosen size with the same fullscreen flag and a 60 Hz refresh rate.
        Screen.SetResolution((int)resolution.x, (int)resolution.y, settingData.FullScreen == 0, 60);
        // Assigned through the property, so any listener already set is notified at the end of the
        // frame.
        Language = (GameLanguge)settingData.Language;
    }

    /// <summary>
    /// The delegate is read when it is invoked at the end of the frame, not when the language
    /// changed.
    /// </summary>
    private IEnumerator CompleteChangeLanguage()
    {
        yield return new WaitForEndOfFrame();
        OnChangeLanguage();
    }
}
