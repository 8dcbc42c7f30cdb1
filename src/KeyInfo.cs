/*
 * Converts a Unity key code to an InControl key in two stages: an explicit switch for codes whose
 * InControl spelling differs, then a lookup by the code's own name, with Key.None as the last
 * resort. The class holds no state, so the method can be called at any time.
 */
using System;
using InControl;
using UnityEngine;

public static class KeyInfo
{
    /// <summary>
    /// The InControl key for a Unity key code: keys with the same name map by name, the rest
    /// explicitly. Mouse and joystick buttons and keys InControl lacks give Key.None.
    /// </summary>
    public static Key KeyCode2Key(KeyCode keyCode)
    {
        // These cases must run first, because a name lookup on codes such as Alpha0 or KeypadEnter
        // would look for an InControl key of that spelling instead of Key0 or PadEnter.
        switch (keyCode)
        {
            case KeyCode.Alpha0: return Key.Key0;
            case KeyCode.Alpha1: return Key.Key1;
            case KeyCode.Alpha2: return Key.Key2;
            case KeyCode.Alpha3: return Key.Key3;
            case KeyCode.Alpha4: return Key.Key4;
            case KeyCode.Alpha5: return Key.Key5;
            case KeyCode.Alpha6: return Key.Key6;
            case KeyCode.Alpha7: return Key.Key7;
            case KeyCode.Alpha8: return Key.Key8;
            case KeyCode.Alpha9: return Key.Key9;
            case KeyCode.Keypad0: return Key.Pad0;
            case KeyCode.Keypad1: return Key.Pad1;
            case KeyCode.Keypad2: return Key.Pad2;
            case KeyCode.Keypad3: return Key.Pad3;
            case KeyCode.Keypad4: return Key.Pad4;
            case KeyCode.Keypad5: return Key.Pad5;
            case KeyCode.Keypad6: return Key.Pad6;
            case KeyCode.Keypad7: return Key.Pad7;
            case KeyCode.Keypad8: return Key.Pad8;
            case KeyCode.Keypad9: return Key.Pad9;
            case KeyCode.KeypadPeriod: return Key.PadPeriod;
            case KeyCode.KeypadDivide: return Key.PadDivide;
            case KeyCode.KeypadMultiply: return Key.PadMultiply;
            case KeyCode.KeypadMinus: return Key.PadMinus;
            case KeyCode.KeypadPlus: return Key.PadPlus;
            case KeyCode.KeypadEnter: return Key.PadEnter;
            case KeyCode.KeypadEquals: return Key.PadEquals;
            case KeyCode.BackQuote: return Key.Backquote;
            case KeyCode.Exclaim: return Key.ExclamationMark;
            case KeyCode.Less: return Key.LessThan;
            case KeyCode.Greater: return Key.GreaterThan;
            case KeyCode.Question: return Key.QuestionMark;
            case KeyCode.LeftCurlyBracket: return Key.LeftBrace;
            case KeyCode.RightCurlyBracket: return Key.RightBrace;
            // LeftApple and RightApple share these values.
            case KeyCode.LeftCommand: return Key.LeftCommand;
            case KeyCode.RightCommand: return Key.RightCommand;
            // Windows keys fold onto the same Command keys, so one binding covers either modifier.
            case KeyCode.LeftWindows: return Key.LeftCommand;
            case KeyCode.RightWindows: return Key.RightCommand;
        }

        Key key;
        // TryParse here is case-sensitive and also accepts digit strings, so IsDefined is what
        // rejects a numeric result naming no Key member; a code outside KeyCode's names prints as
        // digits and parses without failing.
        if (Enum.TryParse(keyCode.ToString(), out key) && Enum.IsDefined(typeof(Key), key))
        {
            return key;
        }

        return Key.None;
    }
}
