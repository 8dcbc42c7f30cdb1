/*
 * Runs a settings dialog with three tabs (control, sound and graphic) and handles combat key
 * remapping. Pending choices live in dictCurrentSetting and the percent properties, while
 * settingDataCurrent holds what was last saved to PlayerPrefs. Update sends Left/Right input to
 * the row chosen through OnSettingSelect. A triangle press, a tab change or a back press with
 * differences opens a yes/no popup: accepting copies pending values into settingDataCurrent, saves
 * and rebinds input, and rejecting restores them. Opening a popup detaches OnBack and disables
 * tabControll, and the popup callbacks re-attach and re-enable them.
 */
using System.Collections.Generic;
using ObreBex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Collections;
using InControl;
using UnityEngine.SceneManagement;
using System;

public class UISystemSetting : UIManDialog
{
    #region properties
    /// <summary>
    /// View-bound flag for the control tab. _controllSetting starts true, so this tab is the one
    /// shown first; TabControllSelect sets it again.
    /// </summary>
    [UIManProperty]
    public bool ControllSetting
    {
        get { return _controllSetting; }
        set
        {
            _controllSetting = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// View-bound flag for the sound tab, set true by TabSoundSelect.
    /// </summary>
    [UIManProperty]
    public bool SoundSetting
    {
        get { return _soundSetting; }
        set
        {
            _soundSetting = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// View-bound flag for the graphic tab, set true by TabGraphicSelect.
    /// </summary>
    [UIManProperty]
    public bool GraphicSetting
    {
        get { return _graphicSetting; }
        set
        {
            _graphicSetting = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Backed by _combatSetting. True when the control type index is 0, both in GetSetting and
    /// while stepping the CONTROLL_TYPE row. Each time it is set,
    /// lstButtonControllType.Refresh(false) follows.
    /// </summary>
    [UIManProperty]
    public bool KeyboardSetting
    {
        get { return _combatSetting; }
        set
        {
            _combatSetting = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Stored as a fraction and stepped by 0.01 in ChangeBrightnessVolume, so 0.75 reads as 75%. It
    /// is written to settingDataCurrent.Brightness only when a change is accepted or confirmed.
    /// </summary>
    [UIManProperty]
    public float BrightnessPercent
    {
        get
        {
            return _brightnessPercent;
        }
        set
        {
            _brightnessPercent = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Display text such as "75%", rebuilt from BrightnessPercent on each step.
    /// </summary>
    [UIManProperty]
    public string Brightness
    {
        get
        {
            return _brightness;
        }
        set
        {
            _brightness = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Fraction from 0 to 1, stepped by 0.01. Each step passes it straight to
    /// GM.Sound.UpdateMusicVolume, so the change is heard before it is saved, and
    /// RejectChangeSetting pushes the saved value back.
    /// </summary>
    [UIManProperty]
    public float BGMVolumePercent
    {
        get
        {
            return _bGMVolumePercent;
        }
        set
        {
            _bGMVolumePercent = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Display text for BGMVolumePercent, rebuilt as the rounded percent plus "%".
    /// </summary>
    [UIManProperty]
    public string BGMVolume
    {
        get
        {
            return _bgmVolume;
        }
        set
        {
            _bgmVolume = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Fraction from 0 to 1 for effects, handled like BGMVolumePercent but sent to
    /// GM.Sound.UpdateEffectVolume.
    /// </summary>
    [UIManProperty]
    public float SEVolumePercent
    {
        get
        {
            return _sEVolumePercent;
        }
        set
        {
            _sEVolumePercent = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Display text for SEVolumePercent, rebuilt as the rounded percent plus "%".
    /// </summary>
    [UIManProperty]
    public string SEVolume
    {
        get { return _seVolume; }
        set
        {
            _seVolume = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Label for weapon 1's key. It shows "_ _ _ _" while waiting for input or after being cleared.
    /// ApplyMapperKeyToAction copies this label back into CombatKeyData.WP1Attack, so after a bind
    /// it must hold a Key enum name that ParseKeyFromString can read back.
    /// </summary>
    [UIManProperty]
    public string WP1ATK
    {
        get { return _wP1ATK; }
        set
        {
            _wP1ATK = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string WP2ATK
    {
        get { return _wP2ATK; }
        set
        {
            _wP2ATK = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Hold-variant label, always "Hold " plus WP1ATK, except after ClearKeyMapperWithAction, which
    /// sets it to the placeholder.
    /// </summary>
    [UIManProperty]
    public string WP1ATK_ESP
    {
        get { return _wP1ATK_ESP; }
        set
        {
            _wP1ATK_ESP = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string WP2ATK_ESP
    {
        get { return _wP2ATK_ESP; }
        set
        {
            _wP2ATK_ESP = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Roll, the three item slots, ChangePallet, Interact and OpenMap follow the same rule as
    /// WP1ATK: the label is both displayed and copied into the saved layout.
    /// </summary>
    [UIManProperty]
    public string Roll
    {
        get { return _roll; }
        set
        {
            _roll = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string UseItem1
    {
        get { return _useItem1; }
        set
        {
            _useItem1 = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string UseItem2
    {
        get { return _useItem2; }
        set
        {
            _useItem2 = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string UseItem3
    {
        get { return _useItem3; }
        set
        {
            _useItem3 = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string ChangePallet
    {
        get { return _changePallet; }
        set
        {
            _changePallet = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string Interact
    {
        get { return _interact; }
        set
        {
            _interact = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string OpenMap
    {
        get { return _openmap; }
        set
        {
            _openmap = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Up, Down, Left and Right have no entry in dictCombatKey, so they play no part in conflict
    /// checks or the Key.None guard. They change only when a whole CombatKeyData is loaded or
    /// reset.
    /// </summary>
    [UIManProperty]
    public string Up
    {
        get { return _up; }
        set
        {
            _up = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string Down
    {
        get { return _down; }
        set
        {
            _down = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string Left
    {
        get { return _left; }
        set
        {
            _left = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string Right
    {
        get { return _right; }
        set
        {
            _right = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string OpenMenu
    {
        get { return _openMenu; }
        set
        {
            _openMenu = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string Confirm
    {
        get { return _confirm; }
        set
        {
            _confirm = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// True when UIManExt reports the START scene. AcceptChangeSetting applies screen mode and
    /// resolution immediately only in that case.
    /// </summary>
    [UIManProperty]
    public bool SceneStart
    {
        get { return _sceneStart; }
        set
        {
            _sceneStart = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Copied from GM.Controller.IsPS4Connect each time OnChangeGamePad runs.
    /// </summary>
    [UIManProperty]
    public bool IsPS4Connect
    {
        get { return _isPS4Connect; }
        set
        {
            _isPS4Connect = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Button hint labels. OnChangeGamePad swaps the confirm/interact and dodge/back texts between
    /// TextButton1 and TextButton2 depending on the pending gamepad pattern.
    /// </summary>
    [UIManProperty]
    public string TextButton1
    {
        get { return _textButton1; }
        set
        {
            _textButton1 = value;
            OnPropertyChanged();
        }
    }
    [UIManProperty]
    public string TextButton2
    {
        get { return _textButton2; }
        set
        {
            _textButton2 = value;
            OnPropertyChanged();
        }
    }
    #endregion

    #region variables
    /// <summary>
    /// Which tab is active. It decides which list regains focus after a popup and which group of
    /// settings AcceptReset restores.
    /// </summary>
    private enum StateSetting
    {
        CONTROLL,
        SOUND,
        GRAPHIC
    }
    /// <summary>
    /// Candidate window sizes, index-aligned with lstResolution. Awake removes the ones the display
    /// does not report, so a saved Resolution index refers to the narrowed list. Example: if only
    /// 1920x1080 and 1280x720 survive, index 1 means 1280x720.
    /// </summary>
    List<Vector2> resolutionValue = new List<Vector2>()
    {
        { new Vector2(1920, 1080) },
        { new Vector2(1600, 900) },
        { new Vector2(1366, 768) },
        { new Vector2(1280, 720) }
    };
    /// <summary>
    /// AcceptReset takes from these defaults only the fields of the active tab: control type and
    /// both patterns, or AllSound, or full screen, resolution and language. FullScreen 0 means full
    /// screen, as in AcceptChangeSetting.
    /// </summary>
    GameSettingData SETTING_DEFAULT = new GameSettingData()
    {
        FullScreen = 0,
        Resolution = 0,
        Brightness = 1,
        Language = 1,
        AllSound = 0,
        BGMVolume = 1f,
        SEVolume = 1f,
        ControllType = 0,
        GamepadPattern = 0,
        KeyboardPattern = 0
    };

    /// <summary>
    /// Default layout for keyboard pattern 0, with WASD movement. Every string must be a Key enum
    /// name, because GetSettingKeyCombat and MapperAllActionWithInput parse each field with
    /// Enum.Parse.
    /// </summary>
    CombatKeyData COMBAT_KEY_DEFAULT1 = new CombatKeyData()
    {
        WP1Attack = "L",
        WP2Attack = "P",
        Roll = InControl.Key.Space.ToString(),
        UseItem1 = InControl.Key.Key1.ToString(),
        UseItem2 = InControl.Key.Key2.ToString(),
        UseItem3 = InControl.Key.Key3.ToString(),
        ChangeItemPallet = InControl.Key.Tab.ToString(),
        Interact = InControl.Key.E.ToString(),
        Up = "W",
        Down = "S",
        Left = "A",
        Right = "D",
        OpenMap = "M"
    };
    /// <summary>
    /// Default layout for keyboard pattern 1, identical to the first except that movement uses the
    /// arrow keys.
    /// </summary>
    CombatKeyData COMBAT_KEY_DEFAULT2 = new CombatKeyData()
    {
        WP1Attack = "L",
        WP2Attack = "P",
        Roll = InControl.Key.Space.ToString(),
        UseItem1 = InControl.Key.Key1.ToString(),
        UseItem2 = InControl.Key.Key2.ToString(),
        UseItem3 = InControl.Key.Key3.ToString(),
        ChangeItemPallet = InControl.Key.Tab.ToString(),
        Interact = InControl.Key.E.ToString(),
        Up = InControl.Key.UpArrow.ToString(),
        Down = InControl.Key.DownArrow.ToString(),
        Left = InControl.Key.LeftArrow.ToString(),
        Right = InControl.Key.RightArrow.ToString(),
        OpenMap = "M"
    };
    /// <summary>
    /// Its Enable flag gates the Triangle and Square shortcuts in Update. It is turned off while a
    /// popup is open or a key is being captured.
    /// </summary>
    public TabInputController tabControll;
    /// <summary>
    /// The combat key button list. CanControl is set false during capture so navigation cannot move
    /// while a key is awaited.
    /// </summary>
    public FixedListInputController lstButtonCombat;
    public FixedListInputController lstButtonSound;
    public FixedListInputController lstButtonGraphic;
    public FixedListInputController lstButtonControllType;
    /// <summary>
    /// Option rows for each setting. A row's position in its list is the integer stored for that
    /// setting, so list order must match the saved values.
    /// </summary>
    public List<ItemSettingModule> lstFullScreen;
    public List<ItemSettingModule> lstResolution;
    public List<ItemSettingModule> lstLanguage;
    public List<ItemSettingModule> lstAllsound;
    public List<ItemSettingModule> lstGameControlType;
    public List<ItemSettingModule> lstGamepadPattern;
    public List<ItemSettingModule> lstKeyboardPattern;



    /// <summary>
    /// Made non-interactable whenever AllSound is 1 (mute), so volume cannot be edited while muted.
    /// </summary>
    public Button BGMButton;
    public Button SEButton;
    /// <summary>
    /// Labels for the four original resolutions. Awake never removes them; unavailable ones stay
    /// gray and available ones turn white.
    /// </summary>
    public TextMeshProUGUI[] txtResolution;
    /// <summary>
    /// Seconds of unscaled time between repeated slider steps while Left/Right is held. At 0.1 a
    /// full sweep from 0% to 100% takes just over 100 × 0.1 = 10 seconds.
    /// </summary>
    public float timeAdd = 0.1f;
    /// <summary>
    /// Time of the last slider step, shared by the BGM, SE and brightness sliders.
    /// </summary>
    private float timeAddBefore;
    /// <summary>
    /// True from OnKeySettingClick until a key is accepted, the capture is cancelled or DelayClick
    /// finishes. While true, Update polls the keyboard every frame.
    /// </summary>
    private bool isWaitNewKeyInput = false;
    /// <summary>
    /// Index of the ticked option in the selected row. It is loaded from dictCurrentSetting in
    /// OnSettingSelect and moved by SelectNewSetting.
    /// </summary>
    private int iSettingSelect = 0;
    /// <summary>
    /// Row under the cursor, NONE when there is none. Update dispatches Left/Right input according
    /// to it.
    /// </summary>
    private GameSetting settingSelected = GameSetting.NONE;
    /// <summary>
    /// Combat action currently being remapped, set in OnKeySettingClick.
    /// </summary>
    private GameSetting actionSelected = GameSetting.NONE;

    /// <summary>
    /// Pending option indices per setting. IsHasSettingChange compares them with
    /// settingDataCurrent, and accepting copies them across.
    /// </summary>
    private Dictionary<GameSetting, int> dictCurrentSetting = new Dictionary<GameSetting, int>();
    /// <summary>
    /// Current key for each of the nine remappable actions. Key.None marks an action cleared by a
    /// key steal; while any value is Key.None, key changes are not saved and back opens an error
    /// popup.
    /// </summary>
    private Dictionary<GameSetting, Key> dictCombatKey = new Dictionary<GameSetting, Key>();
    /// <summary>
    /// Key the action held before capture began, restored on cancel or when an override is
    /// rejected.
    /// </summary>
    private Key keySettingCurrent;
    private GameSettingData settingDataCurrent;
    /// <summary>
    /// Keyboard layouts for patterns 0 and 1. isKeyboardPattern1Setup picks which one is read,
    /// edited and saved.
    /// </summary>
    private CombatKeyData combatKeyData1;
    private CombatKeyData combatKeyData2;
    /// <summary>
    /// True when keyboard pattern 0 is in effect. It selects the layout and also the set of
    /// reserved keys in ListenNewKeyInput. GetSetting resets it from the saved pattern.
    /// </summary>
    private bool isKeyboardPattern1Setup = false;
    /// <summary>
    /// True for gamepad pattern 0. It decides whether Roll and Interact take Action1 or Action2.
    /// </summary>
    private bool isGamepadPattern1Setup = false;
    private StateSetting currentState;
    private string notifySettingError;
    private string notifyReset2Default;
    private string notifyChangeKey;
    private bool hasChangeSetting;
    private bool _controllSetting = true;
    private bool _soundSetting;
    private bool _graphicSetting;
    private bool _combatSetting;
    private float _brightnessPercent;
    private string _brightness = string.Empty;
    private float _bGMVolumePercent;
    private string _bgmVolume = string.Empty;
    private float _sEVolumePercent;
    private string _seVolume = string.Empty;
    private string _wP1ATK = string.Empty;
    private string _wP2ATK = string.Empty;
    private string _wP1ATK_ESP = string.Empty;
    private string _wP2ATK_ESP = string.Empty;
    private string _roll = string.Empty;
    private string _useItem1 = string.Empty;
    private string _useItem2 = string.Empty;
    private string _useItem3 = string.Empty;
    private string _changePallet = string.Empty;
    private string _interact = string.Empty;
    private string _openmap = string.Empty;
    private string _up = string.Empty;
    private string _down = string.Empty;
    private string _left = string.Empty;
    private string _right = string.Empty;
    private string _openMenu = string.Empty;
    private string _confirm = string.Empty;
    private bool _sceneStart;
    private bool _isPS4Connect;
    private string _textButton1 = string.Empty;
    private string _textButton2 = string.Empty;
    #endregion
    /// <summary>
    /// Greys all resolution labels, then keeps only the candidates found in Screen.resolutions.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < resolutionValue.Count; i++)
        {
            txtResolution[i].text = resolutionValue[i].x + "x" + resolutionValue[i].y;
            txtResolution[i].color = Color.gray;
        }
        int availableResNo = Screen.resolutions.Length;

        Resolution[] nativeResolution = Screen.resolutions;
        List<int> lstResAvailable = new List<int>();
        // For each native mode, finds the matching candidate and records its index once.
        for (int i = 0; i < availableResNo; i++)
        {
            for (int j = 0; j < resolutionValue.Count; j++)
            {
                var res = resolutionValue[j];
                if(res.x == nativeResolution[i].width && res.y == nativeResolution[i].height)
                {
                    if (!lstResAvailable.Contains(j))
                    {
                        lstResAvailable.Add(j);
                    break;
                    }
                }
            }
            // Stops scanning once all four candidates are found.
            if (lstResAvailable.Count == 4)
            {
                break;
            }
        }
        // If the display reports none of the candidates, keeps the last index (1280x720 with the
        // four entries above) so the list is never empty.
        if (lstResAvailable.Count == 0)
        {
            lstResAvailable.Add(lstResolution.Count - 1);
        }
        // Walks backward so that RemoveAt does not shift indices not yet visited. lstResolution
        // and resolutionValue are trimmed in step to stay aligned.
        for (int k = lstResolution.Count - 1; k >= 0; k--)
        {
            if (!lstResAvailable.Contains(k))
            {
                lstResolution.RemoveAt(k);
                lstResAvailable.Remove(k);
                resolutionValue.RemoveAt(k);
            }
            else
            {
                txtResolution[k].color = Color.white;
            }

        }
    }
    /// <summary>
    /// Reads the pending GAMEPAD_PATTERN from dictCurrentSetting, so GetSetting must have filled
    /// the dictionary first or the indexer throws KeyNotFoundException.
    /// </summary>
    private void OnChangeGamePad()
    {
        IsPS4Connect = GM.Controller.IsPS4Connect;
        if (dictCurrentSetting[GameSetting.GAMEPAD_PATTERN] == 0)
        {
            TextButton1 = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_CONFIRM) + " / " + GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INTERACT);
            TextButton2 = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_DODGE) + " / " + GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_BACK);
        }
        else
        {
            TextButton2 = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_CONFIRM) + " / " + GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INTERACT);
            TextButton1 = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_DODGE) + " / " + GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_BACK);
        }
    }
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Decided once per show; AcceptChangeSetting relies on it for the graphic tab.
        SceneStart = UIManExt.GetActiveScene(SingletonBehaviour<UIMan>.Instance) == UnityScene.START;
        GM.UI.OnBack += OnBack;
        // With AllowBack false, OnBack takes its checking branches. OnBack sets it true only right
        // before calling GM.UI.Back.
        GM.UI.AllowBack = false;
        settingDataCurrent = new GameSettingData(PlayerPrefs.GetString(GlobalDefine.GAME_SETTING));
        // A saved index beyond the narrowed list ticks the last entry, the size GM applies for it.
        settingDataCurrent.Resolution = Mathf.Clamp(settingDataCurrent.Resolution, 0, resolutionValue.Count - 1);
        combatKeyData1 = new CombatKeyData(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_1));
        combatKeyData2 = new CombatKeyData(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_2));
        // The control type row reflects GM.Controller.CurrentController rather than the saved
        // value.
        settingDataCurrent.ControllType = (int)GM.Controller.CurrentController;
        // GetSetting must run before the next line, because it sets isKeyboardPattern1Setup, which
        // picks the layout to display.
        GetSetting();
        GetSettingKeyCombat(isKeyboardPattern1Setup ? combatKeyData1 : combatKeyData2);
        tabControll.Enable = true;
        tabControll.Sort();
        tabControll.Select(0);
        ShowFooter();
        GM.UI.Camp.ShowStats = false;
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }
    public override void OnHide()
    {
        base.OnHide();
        // Disabling tabs stops the Triangle and Square shortcuts in Update after the dialog starts
        // hiding.
        tabControll.Enable = false;
        GM.UI.Camp.BackCampMenu();
    }
    public override void OnHideComplete()
    {
        base.OnHideComplete();
        // Compares the active Unity scene's name with "Start". When closing over that scene it
        // steps the screen stack back and reselects the main menu.
        if (SceneManager.GetActiveScene().name == "Start")
        {
            SingletonBehaviour<UIMan>.Instance.BackScreen();
            SingletonBehaviour<UIMan>.Instance.GetHandler<UIMainMenu>().ReSelect();
        }
    }
    public void ShowFooter()
    {
        // Skipped when GM.UI.Camp is null. Otherwise it clears the footer and shows hints for the
        // inputs this dialog handles, including Triangle to apply and Square to reset, as read in
        // Update.
        if (GM.UI.Camp != null)
        {
            GM.UI.Camp.footer.HideAllFooter();
            GM.UI.Camp.ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
            GM.UI.Camp.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
            GM.UI.Camp.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
            GM.UI.Camp.ShowFooterButton(FooterButtons.LEFT_RIGHT_ARROW, LocalizeKey.FOOTER_CHANGESETTING);
            GM.UI.Camp.ShowFooterButton(FooterButtons.TRIANGLE, LocalizeKey.FOOTER_APPLYSETTING);
            GM.UI.Camp.ShowFooterButton(FooterButtons.SQUARE, LocalizeKey.FOOTER_RESETTODEFAULT);
            GM.UI.Camp.ShowFooterButton(FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGECATEGORY);
        }
    }
    /// <summary>
    /// lấy giữ liệu để set cho giao diện
    /// </summary>
    private void GetSetting()
    {
        // Rebuilds pending state from settingDataCurrent and discards unsaved edits. Clear must
        // come first because Add throws on duplicate keys. It is called on show, after every
        // accept or reject popup, and from ConfirmSetting.
        dictCurrentSetting.Clear();
        dictCurrentSetting.Add(GameSetting.FULLSCREEN, settingDataCurrent.FullScreen);
        dictCurrentSetting.Add(GameSetting.RESOLUTION, settingDataCurrent.Resolution);
        dictCurrentSetting.Add(GameSetting.LANGUAGE, settingDataCurrent.Language);
        dictCurrentSetting.Add(GameSetting.ALLSOUND, settingDataCurrent.AllSound);
        dictCurrentSetting.Add(GameSetting.CONTROLL_TYPE, settingDataCurrent.ControllType);
        dictCurrentSetting.Add(GameSetting.KEYBOARD_PATTERN, settingDataCurrent.KeyboardPattern);
        dictCurrentSetting.Add(GameSetting.GAMEPAD_PATTERN, settingDataCurrent.GamepadPattern);

        // Keyboard control type is index 0.
        KeyboardSetting = settingDataCurrent.ControllType == 0;
        lstButtonControllType.Refresh(false);
        ChangeTickOnSetting(lstFullScreen, settingDataCurrent.FullScreen);
        ChangeTickOnSetting(lstResolution, settingDataCurrent.Resolution);
        ChangeTickOnSetting(lstLanguage, settingDataCurrent.Language);
        ChangeTickOnSetting(lstAllsound, settingDataCurrent.AllSound);
        ChangeTickOnSetting(lstGameControlType, settingDataCurrent.ControllType);
        ChangeTickOnSetting(lstGamepadPattern, settingDataCurrent.GamepadPattern);
        ChangeTickOnSetting(lstKeyboardPattern, settingDataCurrent.KeyboardPattern);
        // AllSound 1 means everything is muted.
        bool isMuteAllSound = settingDataCurrent.AllSound == 1;




        if (isMuteAllSound)
        {
            BGMButton.interactable = false;
            SEButton.interactable = false;
        }
        else
        {
            BGMButton.interactable = true;
            SEButton.interactable = true;
         }

        BrightnessPercent = settingDataCurrent.Brightness;
        BGMVolumePercent = settingDataCurrent.BGMVolume;
        SEVolumePercent = settingDataCurrent.SEVolume;
        // Both pattern flags come from the saved patterns, so a pattern stepped but not accepted
        // is forgotten here.
        isKeyboardPattern1Setup = settingDataCurrent.KeyboardPattern == 0;
        isGamepadPattern1Setup = settingDataCurrent.GamepadPattern == 0;
        // Refreshes the hint labels after the dictionary is rebuilt.
        OnChangeGamePad();
    }
    private void GetSettingKeyCombat(CombatKeyData cbKeys)
    {
        // Fills dictCombatKey and the labels from one layout and publishes it as
        // GM.Controller.CurrentKeysSetting. It does not rebind input; MapperAllActionWithInput
        // does. A field holding "None", as written by ClearKeyMapperWithAction, parses to
        // Key.None.
        dictCombatKey.Clear();

        dictCombatKey.Add(GameSetting.WP1, ParseKeyFromString(cbKeys.WP1Attack));
        WP1ATK = cbKeys.WP1Attack;
        WP1ATK_ESP = "Hold " + WP1ATK;
        dictCombatKey.Add(GameSetting.WP2, ParseKeyFromString(cbKeys.WP2Attack));
        WP2ATK = cbKeys.WP2Attack;
        WP2ATK_ESP = "Hold " + WP2ATK;
        dictCombatKey.Add(GameSetting.ROLL, ParseKeyFromString(cbKeys.Roll));
        Roll = cbKeys.Roll;
        dictCombatKey.Add(GameSetting.USE1, ParseKeyFromString(cbKeys.UseItem1));
        UseItem1 = cbKeys.UseItem1;
        dictCombatKey.Add(GameSetting.USE2, ParseKeyFromString(cbKeys.UseItem2));
        UseItem2 = cbKeys.UseItem2;
        dictCombatKey.Add(GameSetting.USE3, ParseKeyFromString(cbKeys.UseItem3));
        UseItem3 = cbKeys.UseItem3;
        dictCombatKey.Add(GameSetting.CHANGE_PALLET, ParseKeyFromString(cbKeys.ChangeItemPallet));
        ChangePallet = cbKeys.ChangeItemPallet;
        dictCombatKey.Add(GameSetting.INTERACT, ParseKeyFromString(cbKeys.Interact));
        Interact = cbKeys.Interact;
        dictCombatKey.Add(GameSetting.OPENMAP, ParseKeyFromString(cbKeys.OpenMap));
        OpenMap = cbKeys.OpenMap;
        // Direction keys are only displayed here; they are not added to dictCombatKey.
        Up = cbKeys.Up;
        Down = cbKeys.Down;
        Left = cbKeys.Left;
        Right = cbKeys.Right;
        GM.Controller.CurrentKeysSetting = cbKeys;
    }

    /// <summary>
    /// Khi bam B de back
    /// </summary>
    private void OnBack()
    {
        // Cases are checked in this order: the dialog is leaving, a capture is in progress, an
        // action is unbound, or changes are pending. When AllowBack is already true, the handler
        // unsubscribes itself and drops focus from the lists.
        if (GM.UI.AllowBack)
        {
            GM.UI.OnBack -= OnBack;
            lstButtonCombat.FocusElementRoot();
            lstButtonCombat.Deselect(true);
            lstButtonSound.Deselect(true);
            lstButtonGraphic.Deselect(true);
        }
        else
        {
            if (isWaitNewKeyInput == true)
            {
                // Cancels the capture by putting back the key held before OnKeySettingClick. Input
                // bindings were not touched during capture, so only the dictionary and label need
                // restoring.
                isWaitNewKeyInput = false;
                lstButtonCombat.CanControl = true;
                tabControll.Enable = true;
                dictCombatKey[actionSelected] = keySettingCurrent;
                BindingKeyToUI(actionSelected, keySettingCurrent);
            }
            else if (dictCombatKey.ContainsValue(Key.None))
            {
                // Leaving is blocked while any action is Key.None. OnBack stays detached until
                // OnClosePopup re-subscribes it, and that callback also runs GetSetting.
                tabControll.Enable = false;
                GM.UI.OnBack -= OnBack;
                notifySettingError = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_SETTINGERROR);
                SingletonBehaviour<UIMan>.Instance.ShowPopup("ERROR", notifySettingError, "OK", OnClosePopup);
                switch (currentState)
                {
                    case StateSetting.CONTROLL:
                        lstButtonControllType.Deselect(false);
                        lstButtonCombat.Deselect(false);
                        break;
                    case StateSetting.GRAPHIC:
                        lstButtonGraphic.Deselect(false);
                        break;
                    case StateSetting.SOUND:
                        lstButtonSound.Deselect(false);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With pending edits, asks whether to apply. Otherwise it allows back and leaves.
                if (IsHasSettingChange())
                {
                    ConfirmQuitSetting();
                }
                else
                {
                    GM.UI.AllowBack = true;
                    GM.UI.Back();
                }
            }
        }
    }

    void Update()
    {
        // The shortcuts work only while the dialog is fully shown and tabs are enabled. Tabs are
        // disabled while any popup is up, which keeps popups from stacking.
        if (State == UIState.SHOW)
        {
            if (GM.Controller.UIActions.Triangle.WasPressed && tabControll.Enable)
            {
                lstButtonControllType.Deselect(false);
                lstButtonCombat.Deselect(false);
                lstButtonGraphic.Deselect(false);
                lstButtonSound.Deselect(false);
                // currentState is passed as the popup argument, which AcceptChangeSetting and
                // RejectChangeSetting receive as args.
                UIManExt.ShowLocalizePopup(SingletonBehaviour<UIMan>.Instance, string.Empty, LocalizeKey.TXT_APPLYCHANGESETTING, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO, AcceptChangeSetting, RejectChangeSetting, currentState);
                GM.UI.OnBack -= OnBack;
                tabControll.Enable = false;
            }
            if (GM.Controller.UIActions.Square.WasPressed && tabControll.Enable)
            {
                ResetToDefault();

            }
        }
        // Runs every frame whatever the state. Option rows step once per press; slider rows repeat
        // while held.
        switch (settingSelected)
        {
            case GameSetting.CONTROLL_TYPE:
                SelectNewSetting(lstGameControlType);
                break;
            case GameSetting.KEYBOARD_PATTERN:
                SelectNewSetting(lstKeyboardPattern);
                break;
            case GameSetting.GAMEPAD_PATTERN:
                SelectNewSetting(lstGamepadPattern);
                break;
            case GameSetting.ALLSOUND:
                SelectNewSetting(lstAllsound);
                break;
            case GameSetting.SE_VOLUME:
                ChangeSEVolume();
                break;
            case GameSetting.BGM_VOLUME:
                ChangeBGMVolume();
                break;
            case GameSetting.FULLSCREEN:
                SelectNewSetting(lstFullScreen);
                break;
            case GameSetting.RESOLUTION:
                SelectNewSetting(lstResolution);
                break;
            case GameSetting.BRIGHTNESS:
                ChangeBrightnessVolume();
                break;
            case GameSetting.LANGUAGE:
                SelectNewSetting(lstLanguage);
                break;
        }
        // Polls for the new key only while a capture is active.
        if (isWaitNewKeyInput)
        {
            ListenNewKeyInput();
        }
    }
    /// <summary>
    /// thay doi cai dat khi bam trai phai
    /// </summary>
    /// <param name="lst"></param>
    private void SelectNewSetting(List<ItemSettingModule> lst)
    {
        // WasPressed gives one step per press. The cursor sound plays even at either end of the
        // list, where nothing else changes. Only dictCurrentSetting changes; saved data waits for
        // an accept.
        if (GM.Controller.UIActions.Left.WasPressed)
        {
            GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
            if (iSettingSelect > 0)
            {
                lst[iSettingSelect].Selected = false;
                iSettingSelect--;
                lst[iSettingSelect].Selected = true;
                // The dictionary is updated before the switch, so OnChangeGamePad below already
                // sees the new pattern.
                dictCurrentSetting[settingSelected] = iSettingSelect;
                switch (settingSelected)
                {
                    case GameSetting.CONTROLL_TYPE:
                        KeyboardSetting = iSettingSelect == 0;
                        lstButtonControllType.Refresh(false);
                        break;
                    case GameSetting.GAMEPAD_PATTERN:
                        OnChangeGamePad();
                        isGamepadPattern1Setup = iSettingSelect == 0;
                        break;
                    case GameSetting.KEYBOARD_PATTERN:
                        // Switching keyboard pattern immediately shows the other layout and sets
                        // it as CurrentKeysSetting, without rebinding or saving.
                        isKeyboardPattern1Setup = iSettingSelect == 0;
                        GetSettingKeyCombat(isKeyboardPattern1Setup ? combatKeyData1 : combatKeyData2);
                        break;

                    case GameSetting.ALLSOUND:
                        // Muting is previewed at once. RejectChangeSetting re-applies the saved
                        // mute state. Example: a two-row list at index 0, pressed Right, goes to 1
                        // and mutes.
                        bool isMuteAllSound = iSettingSelect == 1;
                        GM.Sound.MuteEffect(isMuteAllSound, 1f);
                        GM.Sound.MuteMusic(isMuteAllSound, 1f);

                        if (isMuteAllSound)
                        {
                            BGMButton.interactable = false;
                            SEButton.interactable = false;
                        }
                        else
                        {
                            BGMButton.interactable = true;
                            SEButton.interactable = true;
                        }
                        break;
                }
            }
        }
        else if (GM.Controller.UIActions.Right.WasPressed)
        {
            GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
            // The upper bound is the list's own count, so for resolution it is the list as
            // narrowed by Awake.
            if (iSettingSelect < lst.Count - 1)
            {
                lst[iSettingSelect].Selected = false;
                iSettingSelect++;
                lst[iSettingSelect].Selected = true;
                dictCurrentSetting[settingSelected] = iSettingSelect;
                switch (settingSelected)
                {
                    case GameSetting.CONTROLL_TYPE:
                        KeyboardSetting = iSettingSelect == 0;
                        lstButtonControllType.Refresh(false);
                        break;
                    case GameSetting.GAMEPAD_PATTERN:
                        OnChangeGamePad();
                        isGamepadPattern1Setup = iSettingSelect == 0;
                        break;
                    case GameSetting.KEYBOARD_PATTERN:
                        isKeyboardPattern1Setup = iSettingSelect == 0;
                        GetSettingKeyCombat(isKeyboardPattern1Setup ? combatKeyData1 : combatKeyData2);
                        break;

                    case GameSetting.ALLSOUND:
                        bool isMuteAllSound = iSettingSelect == 1;
                        GM.Sound.MuteEffect(isMuteAllSound, 1f);
                        GM.Sound.MuteMusic(isMuteAllSound, 1f);
                        if (isMuteAllSound)
                        {
                            BGMButton.interactable = false;
                            SEButton.interactable = false;
                        }
                        else
                        {
                            BGMButton.interactable = true;
                            SEButton.interactable = true;
                        }
                        break;
                }
            }
        }
    }
    #region logic setting
    private void ChangeBGMVolume()
    {
        // IsPressed with a timeAdd gap repeats while held. Unscaled time keeps it working when
        // Time.timeScale is 0.
        if (GM.Controller.UIActions.Left.IsPressed && (Time.unscaledTime - timeAddBefore > timeAdd))
        {
            // Limits are checked on the rounded percent, so float drift from repeated 0.01 steps,
            // such as 0.0000001, still counts as 0 and stops the descent.
            if (Mathf.RoundToInt(BGMVolumePercent * 100f) > 0)
            {
                BGMVolumePercent -= 0.01f;
                BGMVolume = Mathf.RoundToInt(BGMVolumePercent * 100f) + "%";
                GM.Sound.UpdateMusicVolume(BGMVolumePercent);
            }
            // The timer resets even at a limit, so a held key keeps the same pace.
            timeAddBefore = Time.unscaledTime;
        }
        else if (GM.Controller.UIActions.Right.IsPressed && (Time.unscaledTime - timeAddBefore > timeAdd))
        {
            if (Mathf.RoundToInt(BGMVolumePercent * 100f) < 100)
            {
                BGMVolumePercent += 0.01f;
                BGMVolume = Mathf.RoundToInt(BGMVolumePercent * 100f) + "%";
                GM.Sound.UpdateMusicVolume(BGMVolumePercent);
            }
            timeAddBefore = Time.unscaledTime;
        }
    }
    /// <summary>
    /// Same stepping as ChangeBGMVolume, sent to GM.Sound.UpdateEffectVolume.
    /// </summary>
    private void ChangeSEVolume()
    {
        if (GM.Controller.UIActions.Left.IsPressed && (Time.unscaledTime - timeAddBefore > timeAdd))
        {
            if (Mathf.RoundToInt(SEVolumePercent * 100f) > 0)
            {
                SEVolumePercent -= 0.01f;
                SEVolume = Mathf.RoundToInt(SEVolumePercent * 100f) + "%";
                GM.Sound.UpdateEffectVolume(SEVolumePercent);
            }
            timeAddBefore = Time.unscaledTime;
        }
        else if (GM.Controller.UIActions.Right.IsPressed && (Time.unscaledTime - timeAddBefore > timeAdd))
        {
            if (Mathf.RoundToInt(SEVolumePercent * 100f) < 100)
            {
                SEVolumePercent += 0.01f;
                SEVolume = Mathf.RoundToInt(SEVolumePercent * 100f) + "%";
                GM.Sound.UpdateEffectVolume(SEVolumePercent);
            }
            timeAddBefore = Time.unscaledTime;
        }
    }
    /// <summary>
    /// Same stepping, but with a lower limit of GlobalDefine.MIN_BRIGHTNESS in whole percent.
    /// Nothing is applied here; the value only reaches settingDataCurrent when accepted.
    /// </summary>
    private void ChangeBrightnessVolume()
    {
        if (GM.Controller.UIActions.Left.IsPressed && (Time.unscaledTime - timeAddBefore > timeAdd))
        {
            if (Mathf.RoundToInt(BrightnessPercent * 100f) > GlobalDefine.MIN_BRIGHTNESS)
            {
                BrightnessPercent -= 0.01f;
                Brightness = Mathf.RoundToInt(BrightnessPercent * 100f) + "%";
            }
            timeAddBefore = Time.unscaledTime;
        }
        else if (GM.Controller.UIActions.Right.IsPressed && (Time.unscaledTime - timeAddBefore > timeAdd))
        {
            if (Mathf.RoundToInt(BrightnessPercent * 100f) < 100)
            {
                BrightnessPercent += 0.01f;
                Brightness = Mathf.RoundToInt(BrightnessPercent * 100f) + "%";
            }
            timeAddBefore = Time.unscaledTime;
        }
    }
    //chuyen dau tick khi chon trai/phai
    private void ChangeTickOnSetting(List<ItemSettingModule> lst, int indexTick)
    {
        // An empty list is skipped. Otherwise every row is re-initialised and the row at indexTick
        // is ticked. indexTick must lie inside the list, which is why OnShow clamps Resolution.
        if (lst.Count == 0)
        { 
           return;
        }
        foreach (var item in lst)
        {
            item.Init();
        }
        lst[indexTick].Selected = true;
    }
    // chuyen doi phim
    private void ListenNewKeyInput()
    {
        // Keys reserved for UI navigation cannot be assigned. Return and Escape are bound to
        // Confirm and Back in MapperAllActionWithInput.
        List<KeyCode> lstNoMapXbox = new List<KeyCode>()
        {
            KeyCode.RightArrow,
            KeyCode.UpArrow,
            KeyCode.DownArrow,
            KeyCode.LeftArrow,
            KeyCode.Return,
            KeyCode.Escape
        };
        // With keyboard pattern 0, W, A, S and D are also refused because that layout uses them
        // for movement.
        List<KeyCode> lstNoMapDefaultSetting = new List<KeyCode>()
        {
             KeyCode.RightArrow,
            KeyCode.UpArrow,
            KeyCode.DownArrow,
            KeyCode.LeftArrow,
            KeyCode.Return,
            KeyCode.Escape,
            KeyCode.A,
            KeyCode.S,
            KeyCode.D,
            KeyCode.W,
        };
        // Returns KeyCode.None when nothing went down this frame.
        KeyCode keyInput = DetectPressedKeyOrButton();
        if (isWaitNewKeyInput == true)
        {
            if (Input.anyKeyDown)
            {
                if (isKeyboardPattern1Setup)
                {
                    if (!lstNoMapDefaultSetting.Contains(keyInput))
                    {
                        RequestChangeKey(keyInput);
                    }
                }
                else
                {
                    if (!lstNoMapXbox.Contains(keyInput))
                    {
                        RequestChangeKey(keyInput);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Scans every KeyCode value and returns the first one that went down this frame. If several go
    /// down together, the one with the smallest enum value wins.
    /// </summary>
    private KeyCode DetectPressedKeyOrButton()
    {
        var values = Enum.GetValues(typeof(KeyCode));
        foreach (KeyCode code in values)
        {
            if (Input.GetKeyDown(code))
            {
                return code;
            }
        }
        return KeyCode.None;
    }
    private void RequestChangeKey(KeyCode k)
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        // Looks for another action already holding this key. The action being remapped is
        // excluded, so pressing its current key just reassigns it.
        Key keyCode = KeyInfo.KeyCode2Key(k);
        GameSetting nameAction = GameSetting.NONE;
        foreach (var item in dictCombatKey)
        {
            if (item.Value == keyCode && item.Key != actionSelected)
            {
                nameAction = item.Key;
                break;
            }
        }
        if (nameAction != GameSetting.NONE)
        {
            // yeu cau clien do phim
            notifyChangeKey = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_CHANGEKEY);
            var txtYes = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_YES);
            var txtNo = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_NO);
            // The message is formatted with the key, the owning action, the key again and the
            // target action. The Key and owning action are passed to AcceptOverrideKey as args[0]
            // and args[1]. Example: in the WASD layout, remapping ROLL to E finds INTERACT.
            SingletonBehaviour<UIMan>.Instance.ShowPopup(string.Empty, string.Format(notifyChangeKey, k.ToString(), GetNameAction(nameAction), k.ToString(), GetNameAction(actionSelected)), txtYes, txtNo, AcceptOverrideKey, RejectOverrideKey, keyCode, nameAction);
            GM.UI.OnBack -= OnBack;
            lstButtonCombat.Deselect(false);
        }
        else
        {
            // With no conflict the key is set at once. It is saved only if no action is left as
            // Key.None.
            dictCombatKey[actionSelected] = keyCode;
            bool save = true;
            if (dictCombatKey.ContainsValue(Key.None))
            {
                save = false;
            }
            ApplyMapperKeyToAction(actionSelected, keyCode, save); //gan lai
            lstButtonCombat.CanControl = true;
            // DelayClick keeps isWaitNewKeyInput true for three more frames, during which
            // OnKeySettingClick and ResetToDefault return early.
            StartCoroutine(DelayClick());
        }
    }
    /// <summary>
    /// Ignores its arguments, so AcceptReset can call it with null. It refocuses the current tab's
    /// list, rebuilds pending values from saved data, and re-enables tabs and back.
    /// </summary>
    private void OnClosePopup(params object[] args)
    {
        switch (currentState)
        {
            case StateSetting.CONTROLL:
                lstButtonControllType.Select();
                break;
            case StateSetting.GRAPHIC:
                lstButtonGraphic.Select();
                break;
            case StateSetting.SOUND:
                lstButtonSound.Select();
                break;
        }
        GetSetting();
        tabControll.Enable = true;
        GM.UI.OnBack += OnBack;
    }
    private IEnumerator DelayClick()
    {
        yield return null;
        yield return null;
        yield return null;
        tabControll.Enable = true;
        isWaitNewKeyInput = false;
    }
    /// <summary>
    /// The key and the action losing it come from RequestChangeKey's popup arguments.
    /// </summary>
    private void AcceptOverrideKey(params object[] args)
    {
        Key key = (Key)args[0];
        GameSetting setting = (GameSetting)args[1];
        // The losing action is first bound with Key.None, which writes "None" to its layout field.
        // ClearKeyMapperWithAction then replaces its labels with the placeholder, so these two
        // calls must stay in this order.
        dictCombatKey[setting] = Key.None;
        ApplyMapperKeyToAction(setting, Key.None, false);
        ClearKeyMapperWithAction(setting);
        bool save = true;
        // This check always finds the Key.None just written, so neither change reaches PlayerPrefs
        // until the emptied action gets a key through RequestChangeKey.
        if (dictCombatKey.ContainsValue(Key.None))
        {
            save = false;
        }
        ApplyMapperKeyToAction(actionSelected, key, save);
        dictCombatKey[actionSelected] = key;
        lstButtonCombat.Select();
        lstButtonCombat.CanControl = true;
        tabControll.Enable = true;
        GM.UI.OnBack += OnBack;
        StartCoroutine(DelayClick());
    }
    /// <summary>
    /// Undoes the pending capture: the previous key returns to the dictionary and label, and
    /// control goes back to the key list.
    /// </summary>
    private void RejectOverrideKey(params object[] args)
    {
        GM.UI.OnBack += OnBack;
        dictCombatKey[actionSelected] = keySettingCurrent;
        BindingKeyToUI(actionSelected, keySettingCurrent);
        isWaitNewKeyInput = false;
        lstButtonCombat.Select();
        lstButtonCombat.CanControl = true;
        tabControll.Enable = true;
    }
    /// <summary>
    /// Localized action name for the conflict message; an empty string for other settings.
    /// </summary>
    string GetNameAction(GameSetting id)
    {
        switch (id)
        {
            case GameSetting.WP1:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_USEWEAPON1);
            case GameSetting.WP2:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_USEWEAPON2);
            case GameSetting.ROLL:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_DODGE);
            case GameSetting.USE1:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_USEITEM1);
            case GameSetting.USE2:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_USEITEM2);
            case GameSetting.USE3:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_USEITEM3);
            case GameSetting.CHANGE_PALLET:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_CHANGEPALLET);
            case GameSetting.INTERACT:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INTERACT);
            case GameSetting.OPENMAP:
                return GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_OPENMAP);
            default:
                return string.Empty;

        }
    }
    /// <summary>
    /// Writes "None" into the active layout, which parses back to Key.None, and shows the
    /// placeholder label.
    /// </summary>
    private void ClearKeyMapperWithAction(GameSetting action)
    {
        CombatKeyData data = isKeyboardPattern1Setup ? combatKeyData1 : combatKeyData2;
        switch (action)
        {
            case GameSetting.WP1:
                WP1ATK = "_ _ _ _";
                WP1ATK_ESP = WP1ATK;
                data.WP1Attack = "None";
                break;
            case GameSetting.WP2:
                WP2ATK = "_ _ _ _";
                WP2ATK_ESP = WP2ATK;
                data.WP2Attack = "None";
                break;
            case GameSetting.ROLL:
                Roll = "_ _ _ _";
                data.Roll = "None";
                break;
            case GameSetting.USE1:
                UseItem1 = "_ _ _ _";
                data.UseItem1 = "None";
                break;
            case GameSetting.USE2:
                UseItem2 = "_ _ _ _";
                data.UseItem2 = "None";
                break;
            case GameSetting.USE3:
                UseItem3 = "_ _ _ _";
                data.UseItem3 = "None";
                break;
            case GameSetting.CHANGE_PALLET:
                ChangePallet = "_ _ _ _";
                data.ChangeItemPallet = "None";
                break;
            case GameSetting.INTERACT:
                Interact = "_ _ _ _";
                data.Interact = "None";
                break;
            case GameSetting.OPENMAP:
                OpenMap = "_ _ _ _";
                data.OpenMap = "None";
                break;
        }
    }
    /// <summary>
    /// Updates labels only. Key.ToString gives the enum name, which ParseKeyFromString can read
    /// back.
    /// </summary>
    private void BindingKeyToUI(GameSetting id, Key key)
    {
        switch (id)
        {
            case GameSetting.WP1:
                WP1ATK = key.ToString();
                WP1ATK_ESP = "Hold " + WP1ATK;
                break;
            case GameSetting.WP2:
                WP2ATK = key.ToString();
                WP2ATK_ESP = "Hold " + WP2ATK;
                break;
            case GameSetting.ROLL:
                Roll = key.ToString();
                break;
            case GameSetting.USE1:
                UseItem1 = key.ToString();
                break;
            case GameSetting.USE2:
                UseItem2 = key.ToString();
                break;
            case GameSetting.USE3:
                UseItem3 = key.ToString();
                break;
            case GameSetting.CHANGE_PALLET:
                ChangePallet = key.ToString();
                break;
            case GameSetting.INTERACT:
                Interact = key.ToString();
                break;
            case GameSetting.OPENMAP:
                OpenMap = key.ToString();
                break;
        }
    }
    /// <summary>
    /// Rebinds one action: it clears the bindings, adds the keyboard key, then adds the fixed mouse
    /// or pad binding for that action. BindingKeyToUI must run first, because each case copies the
    /// refreshed label into the layout.
    /// </summary>
    private void ApplyMapperKeyToAction(GameSetting id, Key key, bool save)
    {
        CombatKeyData data = isKeyboardPattern1Setup ? combatKeyData1 : combatKeyData2;
        BindingKeyToUI(id, key);
        switch (id)
        {
            case GameSetting.WP1:
                GM.Controller.PlayerActions.Attack1.ClearBindings();
                GM.Controller.PlayerActions.Attack1.AddDefaultBinding(key);
                GM.Controller.PlayerActions.Attack1.AddDefaultBinding(Mouse.LeftButton);
                GM.Controller.PlayerActions.Attack1.AddDefaultBinding(InputControlType.Action3);
                data.WP1Attack = WP1ATK;
                break;
            case GameSetting.WP2:
                GM.Controller.PlayerActions.Attack2.ClearBindings();
                GM.Controller.PlayerActions.Attack2.AddDefaultBinding(key);
                GM.Controller.PlayerActions.Attack2.AddDefaultBinding(Mouse.RightButton);
                GM.Controller.PlayerActions.Attack2.AddDefaultBinding(InputControlType.Action4);
                data.WP2Attack = WP2ATK;
                break;
            case GameSetting.ROLL:
                GM.Controller.PlayerActions.Roll.ClearBindings();
                GM.Controller.PlayerActions.Roll.AddDefaultBinding(key);
                // Roll and Interact swap Action1 and Action2 between gamepad patterns.
                if (isGamepadPattern1Setup)
                {
                    GM.Controller.PlayerActions.Roll.AddDefaultBinding(InputControlType.Action1);
                }
                else
                {
                    GM.Controller.PlayerActions.Roll.AddDefaultBinding(InputControlType.Action2);
                }
                data.Roll = Roll;
                break;
            case GameSetting.USE1:
                GM.Controller.PlayerActions.UseItem1.ClearBindings();
                GM.Controller.PlayerActions.UseItem1.AddDefaultBinding(key);
                GM.Controller.PlayerActions.UseItem1.AddDefaultBinding(InputControlType.DPadLeft);
                data.UseItem1 = UseItem1;
                break;
            case GameSetting.USE2:
                GM.Controller.PlayerActions.UseItem2.ClearBindings();
                GM.Controller.PlayerActions.UseItem2.AddDefaultBinding(key);
                GM.Controller.PlayerActions.UseItem2.AddDefaultBinding(InputControlType.DPadUp);
                data.UseItem2 = UseItem2;
                break;
            case GameSetting.USE3:
                GM.Controller.PlayerActions.UseItem3.ClearBindings();
                GM.Controller.PlayerActions.UseItem3.AddDefaultBinding(key);
                GM.Controller.PlayerActions.UseItem3.AddDefaultBinding(InputControlType.DPadRight);
                data.UseItem3 = UseItem3;
                break;
            case GameSetting.CHANGE_PALLET:
                GM.Controller.PlayerActions.SwitchPallet.ClearBindings();
                GM.Controller.PlayerActions.SwitchPallet.AddDefaultBinding(key);
                GM.Controller.PlayerActions.SwitchPallet.AddDefaultBinding(InputControlType.DPadDown);
                data.ChangeItemPallet = ChangePallet;
                break;
            case GameSetting.INTERACT:
                GM.Controller.PlayerActions.Interaction.ClearBindings();
                GM.Controller.PlayerActions.Interaction.AddDefaultBinding(key);
                if (isGamepadPattern1Setup)
                {
                    GM.Controller.PlayerActions.Interaction.AddDefaultBinding(InputControlType.Action2);
                }
                else
                {
                    GM.Controller.PlayerActions.Interaction.AddDefaultBinding(InputControlType.Action1);
                }
                data.Interact = Interact;
                break;
            case GameSetting.OPENMAP:
                GM.Controller.PlayerActions.OpenMap.ClearBindings();
                GM.Controller.PlayerActions.OpenMap.AddDefaultBinding(key);
                GM.Controller.PlayerActions.OpenMap.AddDefaultBinding(InputControlType.Back);
                GM.Controller.PlayerActions.OpenMap.AddDefaultBinding(InputControlType.Share);
                data.OpenMap = OpenMap;
                break;
        }
        // When saving, the whole active layout is written under the key for its pattern.
        // CurrentKeysSetting is updated either way.
        if (save)
        {
            if (isKeyboardPattern1Setup)
            {
                PlayerPrefs.SetString(GlobalDefine.COMBAT_KEY_1, data.ToString());
            }
            else
            {
                PlayerPrefs.SetString(GlobalDefine.COMBAT_KEY_2, data.ToString());
            }
            PlayerPrefs.Save();
        }
        GM.Controller.CurrentKeysSetting = data;


    }
    /// <summary>
    /// Rebuilds every player binding from the active layout plus the fixed mouse, pad and stick
    /// bindings, and refreshes the labels. Parsing throws if any field is not a Key name.
    /// </summary>
    private void MapperAllActionWithInput()
    {
        GM.Controller.PlayerActions.Attack1.ClearBindings();
        GM.Controller.PlayerActions.Attack2.ClearBindings();
        GM.Controller.PlayerActions.Roll.ClearBindings();
        GM.Controller.PlayerActions.UseItem1.ClearBindings();
        GM.Controller.PlayerActions.UseItem2.ClearBindings();
        GM.Controller.PlayerActions.UseItem3.ClearBindings();
        GM.Controller.PlayerActions.SwitchPallet.ClearBindings();
        GM.Controller.PlayerActions.Interaction.ClearBindings();
        GM.Controller.PlayerActions.Up.ClearBindings();
        GM.Controller.PlayerActions.Down.ClearBindings();
        GM.Controller.PlayerActions.Left.ClearBindings();
        GM.Controller.PlayerActions.Right.ClearBindings();
        GM.Controller.PlayerActions.OpenMap.ClearBindings();
        CombatKeyData data = isKeyboardPattern1Setup ? combatKeyData1 : combatKeyData2;
        GM.Controller.PlayerActions.Attack1.AddDefaultBinding(ParseKeyFromString(data.WP1Attack));
        GM.Controller.PlayerActions.Attack1.AddDefaultBinding(Mouse.LeftButton);
        GM.Controller.PlayerActions.Attack2.AddDefaultBinding(ParseKeyFromString(data.WP2Attack));
        GM.Controller.PlayerActions.Attack2.AddDefaultBinding(Mouse.RightButton);
        GM.Controller.PlayerActions.Roll.AddDefaultBinding(ParseKeyFromString(data.Roll));
        GM.Controller.PlayerActions.UseItem1.AddDefaultBinding(ParseKeyFromString(data.UseItem1));
        GM.Controller.PlayerActions.UseItem2.AddDefaultBinding(ParseKeyFromString(data.UseItem2));
        GM.Controller.PlayerActions.UseItem3.AddDefaultBinding(ParseKeyFromString(data.UseItem3));
        GM.Controller.PlayerActions.SwitchPallet.AddDefaultBinding(ParseKeyFromString(data.ChangeItemPallet));
        GM.Controller.PlayerActions.Interaction.AddDefaultBinding(ParseKeyFromString(data.Interact));
        GM.Controller.PlayerActions.Up.AddDefaultBinding(ParseKeyFromString(data.Up));
        GM.Controller.PlayerActions.Down.AddDefaultBinding(ParseKeyFromString(data.Down));
        GM.Controller.PlayerActions.Left.AddDefaultBinding(ParseKeyFromString(data.Left));
        GM.Controller.PlayerActions.Right.AddDefaultBinding(ParseKeyFromString(data.Right));
        GM.Controller.PlayerActions.OpenMap.AddDefaultBinding(ParseKeyFromString(data.OpenMap));
        GM.Controller.CurrentKeysSetting = data;

        WP1ATK = data.WP1Attack;
        WP1ATK_ESP = "Hold " + WP1ATK;
        WP2ATK = data.WP2Attack;
        WP2ATK_ESP = "Hold " + WP2ATK;
        Roll = data.Roll;
        UseItem1 = data.UseItem1;
        UseItem2 = data.UseItem2;
        UseItem3 = data.UseItem3;
        ChangePallet = data.ChangeItemPallet;
        Interact = data.Interact;
        Up = data.Up;
        Down = data.Down;
        Left = data.Left;
        Right = data.Right;
        OpenMap = data.OpenMap;
        GM.Controller.PlayerActions.Attack1.AddDefaultBinding(InputControlType.Action3);
        GM.Controller.PlayerActions.Attack2.AddDefaultBinding(InputControlType.Action4);
        GM.Controller.UIActions.Confirm.ClearBindings();
        GM.Controller.UIActions.Back.ClearBindings();
        // Pattern 0 gives Roll and Back Action1, and Interact and Confirm Action2. Pattern 1 swaps
        // them. Return and Escape stay on Confirm and Back in both.
        if (isGamepadPattern1Setup)
        {
            GM.Controller.PlayerActions.Roll.AddDefaultBinding(InputControlType.Action1);
            GM.Controller.PlayerActions.Interaction.AddDefaultBinding(InputControlType.Action2);
            GM.Controller.UIActions.Confirm.AddDefaultBinding(InputControlType.Action2);
            GM.Controller.UIActions.Confirm.AddDefaultBinding(Key.Return);
            GM.Controller.UIActions.Back.AddDefaultBinding(InputControlType.Action1);
            GM.Controller.UIActions.Back.AddDefaultBinding(Key.Escape);
        }
        else
        {
            GM.Controller.PlayerActions.Roll.AddDefaultBinding(InputControlType.Action2);
            GM.Controller.PlayerActions.Interaction.AddDefaultBinding(InputControlType.Action1);
            GM.Controller.UIActions.Confirm.AddDefaultBinding(InputControlType.Action1);
            GM.Controller.UIActions.Confirm.AddDefaultBinding(Key.Return);
            GM.Controller.UIActions.Back.AddDefaultBinding(InputControlType.Action2);
            GM.Controller.UIActions.Back.AddDefaultBinding(Key.Escape);
        }
        GM.Controller.PlayerActions.UseItem1.AddDefaultBinding(InputControlType.DPadLeft);
        GM.Controller.PlayerActions.UseItem2.AddDefaultBinding(InputControlType.DPadUp);
        GM.Controller.PlayerActions.UseItem3.AddDefaultBinding(InputControlType.DPadRight);
        GM.Controller.PlayerActions.SwitchPallet.AddDefaultBinding(InputControlType.DPadDown);
        GM.Controller.PlayerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        GM.Controller.PlayerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
        GM.Controller.PlayerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        GM.Controller.PlayerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        GM.Controller.PlayerActions.OpenMap.AddDefaultBinding(InputControlType.Back);
        GM.Controller.PlayerActions.OpenMap.AddDefaultBinding(InputControlType.Share);
    }
    /// <summary>
    /// Enum.Parse is case-sensitive here. It throws ArgumentException for unknown names and
    /// ArgumentNullException for null.
    /// </summary>
    private Key ParseKeyFromString(string key)
    {
        return (Key)Enum.Parse(typeof(Key), key);
    }
    /// <summary>
    /// Ignored while a capture is running. The action must be one of the nine in dictCombatKey, or
    /// the indexer throws KeyNotFoundException.
    /// </summary>
    public void OnKeySettingClick(GetEnum btnIndex)
    {
        if (isWaitNewKeyInput)
        {
            return;
        }
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        // Locks tabs, back and list navigation until the capture ends, and remembers the old key
        // for cancel or reject.
        isWaitNewKeyInput = true;
        tabControll.Enable = false;
        GM.UI.AllowBack = false;
        lstButtonCombat.CanControl = false;
        GameSetting btnClick = btnIndex.SettingType;
        actionSelected = btnClick;
        keySettingCurrent = dictCombatKey[actionSelected];

        switch (btnClick)
        {
            case GameSetting.WP1:
                WP1ATK = "_ _ _ _"; break;
            case GameSetting.WP2:
                WP2ATK = "_ _ _ _"; break;
            case GameSetting.ROLL:
                Roll = "_ _ _ _"; break;
            case GameSetting.USE1:
                UseItem1 = "_ _ _ _"; break;
            case GameSetting.USE2:
                UseItem2 = "_ _ _ _"; break;
            case GameSetting.USE3:
                UseItem3 = "_ _ _ _"; break;
            case GameSetting.CHANGE_PALLET:
                ChangePallet = "_ _ _ _"; break;
            case GameSetting.INTERACT:
                Interact = "_ _ _ _"; break;
            case GameSetting.OPENMAP:
                OpenMap = "_ _ _ _"; break;
        }
    }
    //Reset cai dat ve mac dinh
    public void ResetToDefault()
    {
        // Ignored during a capture. Otherwise it asks for confirmation; declining goes to
        // OnClosePopup.
        if (isWaitNewKeyInput)
        {
            return;
        }
        lstButtonControllType.Deselect(false);
        lstButtonCombat.Deselect(false);
        lstButtonGraphic.Deselect(false);
        lstButtonSound.Deselect(false);
        GM.UI.OnBack -= OnBack;
        tabControll.Enable = false;
        UIManExt.ShowLocalizePopup(SingletonBehaviour<UIMan>.Instance, string.Empty, LocalizeKey.TXT_RESETTODEFAULT, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO, AcceptReset, OnClosePopup);
    }
    private void AcceptReset(params object[] args)
    {
        // Resets only the group belonging to the active tab.
        switch (currentState)
        {
            case StateSetting.CONTROLL:
                settingDataCurrent.ControllType = SETTING_DEFAULT.ControllType;
                settingDataCurrent.GamepadPattern = SETTING_DEFAULT.GamepadPattern;
                GM.Controller.GamepadPattern = SETTING_DEFAULT.GamepadPattern;
                settingDataCurrent.KeyboardPattern = SETTING_DEFAULT.KeyboardPattern;
                // The flag follows the reset pattern first, so the layout reset, shown and rebound
                // matches the one GetSetting in OnClosePopup selects.
                isKeyboardPattern1Setup = settingDataCurrent.KeyboardPattern == 0;
                // Only the layout of the reset pattern is replaced and its PlayerPrefs entry
                // rewritten; the other layout keeps its keys.
                if (isKeyboardPattern1Setup)
                {
                    combatKeyData1 = new CombatKeyData(COMBAT_KEY_DEFAULT1);
                    GetSettingKeyCombat(combatKeyData1);
                    PlayerPrefs.SetString(GlobalDefine.COMBAT_KEY_1, combatKeyData1.ToString());
                }
                else
                {
                    combatKeyData2 = new CombatKeyData(COMBAT_KEY_DEFAULT2);
                    GetSettingKeyCombat(combatKeyData2);
                    PlayerPrefs.SetString(GlobalDefine.COMBAT_KEY_2, combatKeyData2.ToString());
                }
                break;
            case StateSetting.SOUND:
                // Only the mute state is reset. The saved volumes are re-applied, not the default
                // ones.
                settingDataCurrent.AllSound = SETTING_DEFAULT.AllSound;
                GM.Sound.UpdateMusicVolume(settingDataCurrent.BGMVolume);
                GM.Sound.UpdateEffectVolume(settingDataCurrent.SEVolume);
                bool isMuteAllSound = settingDataCurrent.AllSound == 1;
                GM.Sound.MuteEffect(isMuteAllSound, 1f);
                GM.Sound.MuteMusic(isMuteAllSound, 1f);
                break;
            case StateSetting.GRAPHIC:
                settingDataCurrent.FullScreen = SETTING_DEFAULT.FullScreen;
                settingDataCurrent.Resolution = SETTING_DEFAULT.Resolution;
                settingDataCurrent.Language = SETTING_DEFAULT.Language;
                // Language is applied at once. Full screen and resolution are saved but the screen
                // is not changed here.
                GM.GameConfig.Language = (GameLanguge)settingDataCurrent.Language;
                break;
        }
        PlayerPrefs.SetString(GlobalDefine.GAME_SETTING, settingDataCurrent.ToString());
        // This Save also flushes the combat layout written above. Rebinding then uses the reset
        // layout, and OnClosePopup reloads pending values from the newly saved data.
        PlayerPrefs.Save();
        MapperAllActionWithInput(); //Bind phim
        OnClosePopup(null);
    }
    /// <summary>
    /// Commits every pending value regardless of tab, applies language and gamepad pattern, saves
    /// and rebinds. Screen mode and resolution are not applied here.
    /// </summary>
    public void ConfirmSetting()
    {
        settingDataCurrent.FullScreen = dictCurrentSetting[GameSetting.FULLSCREEN];
        settingDataCurrent.Resolution = dictCurrentSetting[GameSetting.RESOLUTION];
        settingDataCurrent.Language = dictCurrentSetting[GameSetting.LANGUAGE];
        settingDataCurrent.AllSound = dictCurrentSetting[GameSetting.ALLSOUND];
        settingDataCurrent.ControllType = dictCurrentSetting[GameSetting.CONTROLL_TYPE];
        settingDataCurrent.GamepadPattern = dictCurrentSetting[GameSetting.GAMEPAD_PATTERN];
        GM.Controller.GamepadPattern = dictCurrentSetting[GameSetting.GAMEPAD_PATTERN];
        settingDataCurrent.KeyboardPattern = dictCurrentSetting[GameSetting.KEYBOARD_PATTERN];
        settingDataCurrent.Brightness = BrightnessPercent;
        settingDataCurrent.BGMVolume = BGMVolumePercent;
        settingDataCurrent.SEVolume = SEVolumePercent;
        GM.GameConfig.Language = (GameLanguge)settingDataCurrent.Language;
        OnChangeGamePad();
        PlayerPrefs.SetString(GlobalDefine.GAME_SETTING, settingDataCurrent.ToString());
        PlayerPrefs.Save();
        MapperAllActionWithInput(); //Bind phim
        GetSetting();
    }

    public void OnSettingSelect(GameSetting setting)
    {
        // Reselecting the same row returns early, so iSettingSelect keeps the index already
        // stepped to.
        if (settingSelected == setting)
        {
            return;
        }
        settingSelected = setting;
        switch (setting)
        {
            case GameSetting.FULLSCREEN:
            case GameSetting.RESOLUTION:
            case GameSetting.LANGUAGE:
            case GameSetting.ALLSOUND:
            case GameSetting.CONTROLL_TYPE:
            case GameSetting.KEYBOARD_PATTERN:
            case GameSetting.GAMEPAD_PATTERN:
                // Only option rows load an index. Slider rows leave iSettingSelect unused.
                iSettingSelect = dictCurrentSetting[settingSelected];
                break;
            default:
                break;
        }
    }
    public void OnSettingDeSelect(GameSetting setting)
    {
        settingSelected = GameSetting.NONE;
    }
    #endregion
    public void TabControllSelect()
    {
        ControllSetting = true;
        lstButtonControllType.Select();
        lstButtonGraphic.Deselect(false);
        lstButtonSound.Deselect(false);
        // The coroutine receives the tab being left, so its popup applies or reverts that tab.
        // currentState is updated on the next line.
        StartCoroutine(OnChangeTab(currentState));
        currentState = StateSetting.CONTROLL;
    }
    public void TabSoundSelect()
    {
        SoundSetting = true;
        lstButtonControllType.Deselect(false);
        lstButtonCombat.Deselect(false);
        lstButtonGraphic.Deselect(false);
        lstButtonSound.Select();
        StartCoroutine(OnChangeTab(currentState));
        currentState = StateSetting.SOUND;
    }
    public void TabGraphicSelect()
    {
        GraphicSetting = true;
        lstButtonControllType.Deselect(false);
        lstButtonCombat.Deselect(false);
        lstButtonGraphic.Select();
        lstButtonSound.Deselect(false);
        StartCoroutine(OnChangeTab(currentState));
        currentState = StateSetting.GRAPHIC;
    }

    private bool IsHasSettingChange()
    {
        // CONTROLL_TYPE is not compared. Percents use exact float equality, so stepping up and
        // back by 0.01 may not return to the same float and can still count as a change.
        return dictCurrentSetting[GameSetting.FULLSCREEN] != settingDataCurrent.FullScreen
                    || dictCurrentSetting[GameSetting.RESOLUTION] != settingDataCurrent.Resolution
                    || dictCurrentSetting[GameSetting.LANGUAGE] != settingDataCurrent.Language
                    || dictCurrentSetting[GameSetting.ALLSOUND] != settingDataCurrent.AllSound
                    || dictCurrentSetting[GameSetting.KEYBOARD_PATTERN] != settingDataCurrent.KeyboardPattern
                    || dictCurrentSetting[GameSetting.GAMEPAD_PATTERN] != settingDataCurrent.GamepadPattern
                    || BrightnessPercent != settingDataCurrent.Brightness
                    || BGMVolumePercent != settingDataCurrent.BGMVolume
                    || SEVolumePercent != settingDataCurrent.SEVolume;
    }
    IEnumerator OnChangeTab(StateSetting state)
    {
        // Waits two frames before checking for changes and prompting.
        yield return null;
        yield return null;

        if (IsHasSettingChange())
        {

            lstButtonControllType.Deselect(false);
            lstButtonCombat.Deselect(false);
            lstButtonGraphic.Deselect(false);
            lstButtonSound.Deselect(false);
            UIManExt.ShowLocalizePopup(SingletonBehaviour<UIMan>.Instance, string.Empty, LocalizeKey.TXT_APPLYCHANGESETTING, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO, AcceptChangeSetting, RejectChangeSetting, state);
            GM.UI.OnBack -= OnBack;
            tabControll.Enable = false;
        }
    }

    private void AcceptChangeSetting(params object[] args)
    {
        StateSetting state = (StateSetting)args[0];
        // Computed before the overwrite below, since afterwards the two always match.
        bool isPendingRestart = dictCurrentSetting[GameSetting.FULLSCREEN] != settingDataCurrent.FullScreen || dictCurrentSetting[GameSetting.RESOLUTION] != settingDataCurrent.Resolution;
        settingDataCurrent.FullScreen = dictCurrentSetting[GameSetting.FULLSCREEN];
        settingDataCurrent.Resolution = dictCurrentSetting[GameSetting.RESOLUTION];
        settingDataCurrent.Language = dictCurrentSetting[GameSetting.LANGUAGE];
        settingDataCurrent.AllSound = dictCurrentSetting[GameSetting.ALLSOUND];
        settingDataCurrent.ControllType = dictCurrentSetting[GameSetting.CONTROLL_TYPE];
        settingDataCurrent.GamepadPattern = dictCurrentSetting[GameSetting.GAMEPAD_PATTERN];
        GM.Controller.GamepadPattern = dictCurrentSetting[GameSetting.GAMEPAD_PATTERN];
        settingDataCurrent.KeyboardPattern = dictCurrentSetting[GameSetting.KEYBOARD_PATTERN];
        settingDataCurrent.Brightness = BrightnessPercent;
        settingDataCurrent.BGMVolume = BGMVolumePercent;
        settingDataCurrent.SEVolume = SEVolumePercent;
        OnChangeGamePad();
        PlayerPrefs.SetString(GlobalDefine.GAME_SETTING, settingDataCurrent.ToString());
        PlayerPrefs.Save();

        switch (state)
        {
            case StateSetting.CONTROLL:
                MapperAllActionWithInput();//Bind phim lai
                tabControll.Enable = true;
                GM.UI.OnBack += OnBack;
                break;
            case StateSetting.GRAPHIC:
                GM.GameConfig.Language = (GameLanguge)settingDataCurrent.Language;
                if (SceneStart)
                {
                    // FullScreen 0 means full screen. The index refers to the resolution list
                    // narrowed by Awake; example: Resolution 1 uses resolutionValue[1]. The
                    // refresh rate is fixed at 60.
                    Screen.fullScreen = settingDataCurrent.FullScreen == 0 ? true : false;
                    var resolution = resolutionValue[settingDataCurrent.Resolution];
                    Screen.SetResolution((int)resolution.x, (int)resolution.y, settingDataCurrent.FullScreen == 0 ? true : false, 60);
                    tabControll.Enable = true;
                    GM.UI.OnBack += OnBack;
                }
                else if (isPendingRestart)
                {
                    // Outside the start scene, a size or mode change only shows a restart notice.
                    // Its OnClosePopup re-enables tabs and back.
                    UIManExt.ShowLocalizePopup(SingletonBehaviour<UIMan>.Instance, string.Empty, LocalizeKey.TXT_APPLYAFTERRESTART, "OK", OnClosePopup);
                }
                else
                {
                    tabControll.Enable = true;
                    GM.UI.OnBack += OnBack;
                }
                break;
            case StateSetting.SOUND:
                tabControll.Enable = true;
                GM.UI.OnBack += OnBack;
                break;
        }
        // Refocuses the list of currentState. After a tab switch, that is the newly opened tab.
        switch (currentState)
        {
            case StateSetting.CONTROLL:
                lstButtonControllType.Select();
                break;
            case StateSetting.GRAPHIC:
                lstButtonGraphic.Select();
                break;
            case StateSetting.SOUND:
                lstButtonSound.Select();
                break;
        }
        GetSetting();
    }
    /// <summary>
    /// Restores pending values from saved data and re-applies saved volumes and mute state, undoing
    /// any previews.
    /// </summary>
    private void RejectChangeSetting(params object[] args)
    {
        dictCurrentSetting[GameSetting.FULLSCREEN] = settingDataCurrent.FullScreen;
        dictCurrentSetting[GameSetting.RESOLUTION] = settingDataCurrent.Resolution;
        dictCurrentSetting[GameSetting.LANGUAGE] = settingDataCurrent.Language;
        dictCurrentSetting[GameSetting.ALLSOUND] = settingDataCurrent.AllSound;
        dictCurrentSetting[GameSetting.CONTROLL_TYPE] = settingDataCurrent.ControllType;
        dictCurrentSetting[GameSetting.KEYBOARD_PATTERN] = settingDataCurrent.KeyboardPattern;
        dictCurrentSetting[GameSetting.GAMEPAD_PATTERN] = settingDataCurrent.GamepadPattern;
        BrightnessPercent = settingDataCurrent.Brightness;
        BGMVolumePercent = settingDataCurrent.BGMVolume;
        SEVolumePercent = settingDataCurrent.SEVolume;
        GM.Sound.UpdateMusicVolume(BGMVolumePercent);
        GM.Sound.UpdateEffectVolume(SEVolumePercent);
        bool isMuteAllSound = settingDataCurrent.AllSound == 1;
        GM.Sound.MuteEffect(isMuteAllSound, 1f);
        GM.Sound.MuteMusic(isMuteAllSound, 1f);
        if (isMuteAllSound)
        {
            BGMButton.interactable = false;
            SEButton.interactable = false;
        }
        else
        {
            BGMButton.interactable = true;
            SEButton.interactable = true;
        }
        switch (currentState)
        {
            case StateSetting.CONTROLL:
                lstButtonControllType.Select();
                break;
            case StateSetting.GRAPHIC:
                lstButtonGraphic.Select();
                break;
            case StateSetting.SOUND:
                lstButtonSound.Select();
                break;
        }
        GetSetting();
        // Runs after GetSetting, which has reset isKeyboardPattern1Setup, so the saved pattern's
        // layout is shown again.
        GetSettingKeyCombat(isKeyboardPattern1Setup ? combatKeyData1 : combatKeyData2);
        tabControll.Enable = true;
        GM.UI.OnBack += OnBack;
    }
    //Khi thoat ra ngoai giao dien
    private void ConfirmQuitSetting()
    {
        // Both popup answers only apply or revert and keep the dialog open. Once nothing is
        // pending, a further back press leaves through OnBack.
        lstButtonControllType.Deselect(false);
        lstButtonCombat.Deselect(false);
        lstButtonGraphic.Deselect(false);
        lstButtonSound.Deselect(false);
        GM.UI.OnBack -= OnBack;
        UIManExt.ShowLocalizePopup(SingletonBehaviour<UIMan>.Instance, string.Empty, LocalizeKey.TXT_APPLYCHANGESETTING, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO, AcceptSaveAndQuit, AcceptQuitNotSave, currentState);
        tabControll.Enable = false;
    }

    private void AcceptSaveAndQuit(params object[] args)
    {
        AcceptChangeSetting(args);
    }
    private void AcceptQuitNotSave(params object[] args)
    {
        RejectChangeSetting(args);
    }
    IEnumerator HandeQuit()
    {
        yield return null;
        GM.UI.OnBack -= OnBack;
        OnBack();
    }
    public void ApplyChangeSetting()
    {
        switch (currentState)
        {
            case StateSetting.CONTROLL:
                break;
            case StateSetting.SOUND:
                break;
            case StateSetting.GRAPHIC:
                break;
            default:
                break;
        }
    }
}
