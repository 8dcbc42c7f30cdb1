/*
 * Sets up player and UI input through InControl: it creates both action sets and binds each action
 * to a keyboard key from one of two key layouts saved in PlayerPrefs plus fixed gamepad controls.
 * It also attaches controller navigation to UI screens as they show. Init must run first, since
 * InitConfigController rebinds the actions that Init creates. The manager then tracks which device
 * was used last, updating CurrentController and, for gamepads, rescanning joystick names to detect
 * a PS4 pad. The setters on GamepadPattern, CurrentController and CurrentKeysSetting fire their
 * callbacks on every assignment.
 */
using InControl;
using System;
using UnityEngine;
using System.Collections.Generic;
using ObreBex;

[Startup(StartupType.PREFAB, typeof(GM), "")]
public class ControllerManager : MonoBehaviour, IManager<ControllerManager>
{
    public bool IsReady { get; set; }
    private CharacterInput _playerActions;
    public CharacterInput PlayerActions { get { return _playerActions; } }
    private UIInput _uiActions;
    public UIInput UIActions { get { return _uiActions; } }

    /// <summary>
    /// Cleared when the battle screen shows.
    /// </summary>
    public bool IsFocusUI {get; set;}
    public bool Locked {get; set;}
    
    /// <summary>
    /// A second call returns at once, so the bindings and event handlers are set up only once.
    /// </summary>
    public ControllerManager Init()
    {
        if (IsReady)
        {
            return this;
        }

        _playerActions = CharacterInput.CreateWithDefaultBindings();
        _uiActions = UIInput.CreateWithDefaultBindings();

        IsFocusUI = false;
        SingletonBehaviour<ObreBex.UIMan>.Instance.RegisterOnShowUI(OnUIShow);

        InitConfigController();

        PlayerActions.OnLastInputTypeChanged += OnLastInputTypeChanged;
        UIActions.OnLastInputTypeChanged += OnLastInputTypeChanged;

        return this;
    }

    void OnUIShow(ObreBex.UIManBase handler, object[] args)
    {
        // The battle screen hands input back to gameplay; every other screen gets a
        // UIControllerMapper, which is added on first show, and Setup runs on each show.
        if (handler.UIType == typeof(UIBattle))
        {
            IsFocusUI = false;
            return;
        }
        var obj = handler.gameObject;
        var mapper = obj.GetComponent<UIControllerMapper>();
        if (mapper == null)
        {
            mapper = obj.AddComponent<UIControllerMapper>();
        }
        mapper.Setup();
    }

    private void InitConfigController()
    {
        // Empty entries are seeded with defaults and saved: layout 1 moves with WASD and layout 2
        // with the arrow keys, and both share the other keys.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_1)))
        {
            var key = new CombatKeyData()
            {
                WP1Attack = "L",
                WP2Attack = "P",
                Roll = Key.Space.ToString(),
                UseItem1 = Key.Key1.ToString(),
                UseItem2 = Key.Key2.ToString(),
                UseItem3 = Key.Key3.ToString(),
                ChangeItemPallet = Key.Tab.ToString(),
                Interact = Key.E.ToString(),
                Up = "W",
                Down = "S",
                Left = "A",
                Right = "D",
                OpenMap = "M"
            };

            PlayerPrefs.SetString(GlobalDefine.COMBAT_KEY_1, key.ToString());
            PlayerPrefs.Save();
        }

        if (string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_2)))
        {
            var key = new CombatKeyData()
            {
                WP1Attack = "L",
                WP2Attack = "P",
                Roll = Key.Space.ToString(),
                UseItem1 = Key.Key1.ToString(),
                UseItem2 = Key.Key2.ToString(),
                UseItem3 = Key.Key3.ToString(),
                ChangeItemPallet = Key.Tab.ToString(),
                Interact = Key.E.ToString(),
                Up = Key.UpArrow.ToString(),
                Down = Key.DownArrow.ToString(),
                Left = Key.LeftArrow.ToString(),
                Right = Key.RightArrow.ToString(),
                OpenMap = "M"
            };
            
            PlayerPrefs.SetString(GlobalDefine.COMBAT_KEY_2, key.ToString());
            PlayerPrefs.Save();
        }

        var setting1 = new CombatKeyData(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_1));
        var setting2 = new CombatKeyData(PlayerPrefs.GetString(GlobalDefine.COMBAT_KEY_2));

        var gameSetting = new GameSettingData (PlayerPrefs.GetString(GlobalDefine.GAME_SETTING));
        // KeyboardPattern 0 picks layout 1 and any other value picks layout 2; assigning
        // CurrentKeysSetting fires OnChangeKeySetting.
        var currentSetting = gameSetting.KeyboardPattern == 0? setting1 : setting2;
        CurrentKeysSetting = currentSetting;

        #region Initialize control keys
        // Each action is cleared before binding so that a reload does not stack old bindings; it
        // then gets its layout key and, for most actions, a fixed gamepad control.
        _playerActions.Attack1.ClearBindings();
        _playerActions.Attack1.AddDefaultBinding(ParseKeyFromString(currentSetting.WP1Attack));
        _playerActions.Attack1.AddDefaultBinding(InputControlType.Action3);

        _playerActions.Attack2.ClearBindings();
        _playerActions.Attack2.AddDefaultBinding(ParseKeyFromString(currentSetting.WP2Attack));
        _playerActions.Attack2.AddDefaultBinding(InputControlType.Action4);

        _playerActions.Roll.ClearBindings();
        _playerActions.Roll.AddDefaultBinding(ParseKeyFromString(currentSetting.Roll));

        _playerActions.UseItem1.ClearBindings();
        _playerActions.UseItem1.AddDefaultBinding(ParseKeyFromString(currentSetting.UseItem1));
        _playerActions.UseItem1.AddDefaultBinding(InputControlType.DPadLeft);

        _playerActions.UseItem2.ClearBindings();
        _playerActions.UseItem2.AddDefaultBinding(ParseKeyFromString(currentSetting.UseItem2));
        _playerActions.UseItem2.AddDefaultBinding(InputControlType.DPadUp);

        _playerActions.UseItem3.ClearBindings();
        _playerActions.UseItem3.AddDefaultBinding(ParseKeyFromString(currentSetting.UseItem3));
        _playerActions.UseItem3.AddDefaultBinding(InputControlType.DPadRight);

        _playerActions.SwitchPallet.ClearBindings();
        _playerActions.SwitchPallet.AddDefaultBinding(ParseKeyFromString(currentSetting.ChangeItemPallet));
        _playerActions.SwitchPallet.AddDefaultBinding(InputControlType.DPadDown);

        _playerActions.Interaction.ClearBindings();
        _playerActions.Interaction.AddDefaultBinding(ParseKeyFromString(currentSetting.Interact));

        _playerActions.Up.ClearBindings();
        _playerActions.Up.AddDefaultBinding(ParseKeyFromString(currentSetting.Up));
        _playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);

        _playerActions.Down.ClearBindings();
        _playerActions.Down.AddDefaultBinding(ParseKeyFromString(currentSetting.Down));
        _playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);

        _playerActions.Left.ClearBindings();
        _playerActions.Left.AddDefaultBinding(ParseKeyFromString(currentSetting.Left));
        _playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);

        _playerActions.Right.ClearBindings();
        _playerActions.Right.AddDefaultBinding(ParseKeyFromString(currentSetting.Right));
        _playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);

        _playerActions.OpenMap.ClearBindings();
        _playerActions.OpenMap.AddDefaultBinding(ParseKeyFromString(currentSetting.OpenMap));
        _playerActions.OpenMap.AddDefaultBinding(InputControlType.Back);
        _playerActions.OpenMap.AddDefaultBinding(InputControlType.Share);

        _uiActions.Back.ClearBindings();
        _uiActions.Confirm.ClearBindings();

        // The saved GamepadPattern swaps the two face buttons: pattern 0 rolls and goes back on
        // Action1 and interacts and confirms on Action2, and any other value reverses them. Return
        // and Escape confirm and go back in both patterns.
        if (gameSetting.GamepadPattern == 0)
        {
            // Gamepad pattern A
            _playerActions.Roll.AddDefaultBinding(InputControlType.Action1);
            _playerActions.Interaction.AddDefaultBinding(InputControlType.Action2);

            _uiActions.Confirm.AddDefaultBinding(InputControlType.Action2);
            _uiActions.Confirm.AddDefaultBinding(Key.Return);
            
            _uiActions.Back.AddDefaultBinding(InputControlType.Action1);
            _uiActions.Back.AddDefaultBinding(Key.Escape);
        }
        else
        {
            // Gamepad pattern B
            _playerActions.Roll.AddDefaultBinding(InputControlType.Action2);
            _playerActions.Interaction.AddDefaultBinding(InputControlType.Action1);

            _uiActions.Confirm.AddDefaultBinding(InputControlType.Action1);
            _uiActions.Confirm.AddDefaultBinding(Key.Return);

            _uiActions.Back.AddDefaultBinding(InputControlType.Action2);
            _uiActions.Back.AddDefaultBinding(Key.Escape);
        }
        #endregion
    }

    /// <summary>
    /// Saved strings must be Key member names such as "L" or "Space"; Enum.Parse throws on anything
    /// else.
    /// </summary>
    private Key ParseKeyFromString(string key)
    {
        return (Key)Enum.Parse(typeof(Key), key);
    }

    /// <summary>
    /// Scans the UI actions in order for the one whose name equals the enum name, and returns
    /// UIActions.Null when none matches.
    /// </summary>
    public PlayerAction GetControl(UIInput.InputEnum button)
    {
        string nameAct = button.ToString();
        for (int i = 0; i < UIActions.Actions.Count; i++)
        {
            if (UIActions.Actions[i].Name.Equals(nameAct))
            {
                return UIActions.Actions[i];
            }
        }
        return UIActions.Null;
    }

    /// <summary>
    /// For each button, how long it has been held and the time since the last repeat.
    /// </summary>
    Dictionary<UIInput.InputEnum, float> buttonValue = new Dictionary<UIInput.InputEnum, float>();
    Dictionary<UIInput.InputEnum, double> buttonHoldValue = new Dictionary<UIInput.InputEnum, double>();
    const float PRESS_THRESHOLD = 0.25f, HOLD_TICK = 0.075f;
    /// <summary>
    /// Meant to be called once per frame per button, since both counters advance by Time.deltaTime
    /// on each call. After 0.25 s of holding, it returns true each time the repeat counter has
    /// passed 0.075 s and is reset; at 60 fps that is every sixth call, about every 0.1 s.
    /// Releasing the button resets the held time, so repeats stop at once.
    /// </summary>
    public bool IsHold(UIInput.InputEnum button)
    {
        if (!buttonValue.ContainsKey(button))
        {
            buttonValue.Add(button, 0f);
            buttonHoldValue.Add(button, 0d);
        }
        var act = GetControl(button);
        if (!act.LastState)
        {
            buttonValue[button] = 0f;
        }
        else
        {
            buttonValue[button] += Time.deltaTime;
        }

        // The repeat counter keeps running even while the button is up.
        if (buttonValue[button] > PRESS_THRESHOLD && buttonHoldValue[button] > HOLD_TICK)
        {
            buttonHoldValue[button] = 0f;
        }
        else
        {
            buttonHoldValue[button] += Time.deltaTime;
        }
        return (buttonValue[button] > PRESS_THRESHOLD && buttonHoldValue[button] == 0f);
    }

    int gamepadPattern;
    public Action OnChangeGamepadPattern { get; set; }
    public int GamepadPattern { get { return gamepadPattern; } set {
            gamepadPattern = value;
            if (OnChangeGamepadPattern != null) {
                OnChangeGamepadPattern();
            }
        } }

    ControllerType currentController;
    public Action OnChangeControllerType { get; set; }
    public ControllerType CurrentController { get { return currentController; } set {
            currentController = value;
            if (OnChangeControllerType != null) {
                OnChangeControllerType();
            }
        } }

    CombatKeyData currentKeysSetting;
    public Action OnChangeKeySetting { get; set; }
    public CombatKeyData CurrentKeysSetting { get { return currentKeysSetting; } set {
            currentKeysSetting = value;
            if (OnChangeKeySetting != null) {
                OnChangeKeySetting();
            }
        } }

    public Action OnChangeGamepadType { get; set; }

    public bool IsPS4Connect;
    public string[] currentControllers;
    /// <summary>
    /// Rebuilds currentControllers from the lowercased joystick names. A "wireless controller" name
    /// sets IsPS4Connect, any other non-empty name clears it, and empty names leave it unchanged;
    /// with several pads, the last named one decides. OnChangeGamepadType fires only when the flag
    /// flips while a gamepad is the current controller.
    /// </summary>
    void DetectGamepadTypeConnect() {

        System.Array.Clear(currentControllers, 0, currentControllers.Length);
        System.Array.Resize(ref currentControllers, Input.GetJoystickNames().Length);

        int connectedCounter = 0;
        for (int x = 0; x < Input.GetJoystickNames().Length; x++) {

            currentControllers[x] = Input.GetJoystickNames()[x].ToLower();

            if (currentControllers[x] == "wireless controller") {
                if (!IsPS4Connect) {
                    IsPS4Connect = true;

                    if (CurrentController == ControllerType.GAMEPAD) {
                        if (OnChangeGamepadType != null) {
                            OnChangeGamepadType();
                        }
                    }
                }

            } else if (currentControllers[x] == string.Empty) {
                connectedCounter++;

            } else {
                if (IsPS4Connect) {
                    IsPS4Connect = false;

                    if (CurrentController == ControllerType.GAMEPAD) {
                        if (OnChangeGamepadType != null) {
                            OnChangeGamepadType();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Key input switches to KEYBOARD and device input to GAMEPAD, assigning only on change so that
    /// the callback fires once per switch; every device input also rescans the pad names. Other
    /// binding source types are ignored.
    /// </summary>
    void OnLastInputTypeChanged(BindingSourceType type)
    {
        switch (type) {
            case BindingSourceType.KeyBindingSource:
                if (CurrentController != ControllerType.KEYBOARD) {
                    CurrentController = ControllerType.KEYBOARD;
                }
                break;
            case BindingSourceType.DeviceBindingSource:
                if (CurrentController != ControllerType.GAMEPAD) {
                    CurrentController = ControllerType.GAMEPAD;
                }
                DetectGamepadTypeConnect();
                break;
        }
    }
}
