// Stand-in for InControl's binding sources (keyboard, mouse, controller), their listeners, the listen options and the
// input device: key and mouse state come from the UnityEngine.Input stand-in; no controllers are ever attached.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public abstract class BindingSource : InputControlSource, IEquatable<BindingSource>
    {
        public abstract string Name { get; }
        public abstract string DeviceName { get; }
        public abstract BindingSourceType BindingSourceType { get; }
        public abstract bool GetState(InputDevice inputDevice);
        public float GetValue(InputDevice inputDevice) { return GetState(inputDevice) ? 1f : 0f; }
        internal abstract bool GetLastState();
        public abstract bool Equals(BindingSource other);

        public override bool Equals(object other) { return Equals(other as BindingSource); }
        public override int GetHashCode() { return ((int)BindingSourceType << 16) ^ Name.GetHashCode(); }
        public override string ToString() { return DeviceName + ": " + Name; }
        public static bool operator ==(BindingSource a, BindingSource b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b)); }
        public static bool operator !=(BindingSource a, BindingSource b) { return !(a == b); }
    }

    /// A binding source of one control of a device; two are equal when their kind and control are.
    public abstract class BindingSource<T> : BindingSource
    {
        public T Control { get; }

        protected BindingSource(T control) { Control = control; }

        public override string Name { get { return Control.ToString(); } }
        public override bool Equals(BindingSource other) { return other is BindingSource<T> o && o.GetType() == GetType() && o.Control.Equals(Control); }
    }

    /// <summary>
    /// This holds a single Key. InControl's KeyBindingSource holds a KeyCombination, which can
    /// include modifier keys.
    /// </summary>
    public class KeyBindingSource : BindingSource<Key>
    {
        public KeyBindingSource(Key key) : base(key) { }

        public override string DeviceName { get { return "Keyboard"; } }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.KeyBindingSource; } }
        public override bool GetState(InputDevice inputDevice) { return KeyMap.Held(Control); }
        internal override bool GetLastState() { return KeyMap.HeldLastFrame(Control); }
    }

    public class MouseBindingSource : BindingSource<Mouse>
    {
        public MouseBindingSource(Mouse mouse) : base(mouse) { }

        int Button
        {
            get
            {
                switch (Control)
                {
                    case Mouse.LeftButton: return 0;
                    case Mouse.RightButton: return 1;
                    case Mouse.MiddleButton: return 2;
                    // Here any mouse control that is neither one of the first three buttons nor
                    // Button4 or above maps to -1 and is never held. InControl reads mouse
                    // movement and the scroll wheel for those controls.
                    default: return Control >= Mouse.Button4 ? Control - Mouse.Button4 + 3 : -1;
                }
            }
        }

        public override string DeviceName { get { return "Mouse"; } }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.MouseBindingSource; } }
        public override bool GetState(InputDevice inputDevice) { return Button >= 0 && Input.GetMouseButton(Button); }
        internal override bool GetLastState()
        {
            int b = Button;
            return b >= 0 && (Input.GetMouseButton(b) ? !Input.GetMouseButtonDown(b) : Input.GetMouseButtonUp(b));
        }
    }

    public class DeviceBindingSource : BindingSource<InputControlType>
    {
        public DeviceBindingSource(InputControlType control) : base(control) { }

        public override string DeviceName { get { return "Controller"; } }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.DeviceBindingSource; } }
        public override bool GetState(InputDevice inputDevice) { return false; }
        internal override bool GetLastState() { return false; }
    }

    public class KeyBindingSourceListener : BindingSourceListener
    {
        public void Reset() { }

        public BindingSource Listen(BindingListenOptions listenOptions, InputDevice device)
        {
            if (!listenOptions.IncludeKeys) return null;
            foreach (Key key in Enum.GetValues(typeof(Key)))
                if (key > Key.Control && KeyMap.Down(key)) return new KeyBindingSource(key);
            return null;
        }
    }

    public class MouseBindingSourceListener : BindingSourceListener
    {
        public void Reset() { }

        public BindingSource Listen(BindingListenOptions listenOptions, InputDevice device)
        {
            if (!listenOptions.IncludeMouseButtons) return null;
            foreach (var mouse in new[] { Mouse.LeftButton, Mouse.RightButton, Mouse.MiddleButton })
                if (Input.GetMouseButtonDown(mouse - Mouse.LeftButton)) return new MouseBindingSource(mouse);
            return null;
        }
    }

    public class BindingListenOptions
    {
        public bool IncludeUnknownControllers;
        public bool IncludeKeys = true;
        public bool IncludeMouseButtons;
        public uint MaxAllowedBindings;
        public bool UnsetDuplicateBindingsOnSet;
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
        public Action<PlayerAction, BindingSource> OnBindingAdded;
        public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;
    }

    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice("None");

        public string Name { get; }

        public InputDevice(string name) { Name = name; }
    }

    static class KeyMap
    {
        static readonly Dictionary<Key, string> s_UnityNames = new Dictionary<Key, string>
        {
            { Key.Shift, "LeftShift RightShift" }, { Key.Alt, "LeftAlt RightAlt" },
            { Key.Command, "LeftCommand RightCommand" }, { Key.Control, "LeftControl RightControl" },
            { Key.Backquote, "BackQuote" }, { Key.PadDivide, "KeypadDivide" }, { Key.PadMultiply, "KeypadMultiply" },
            { Key.PadMinus, "KeypadMinus" }, { Key.PadPlus, "KeypadPlus" }, { Key.PadEnter, "KeypadEnter" },
            { Key.PadPeriod, "KeypadPeriod" }, { Key.PadEquals, "KeypadEquals" }, { Key.ExclamationMark, "Exclaim" },
            { Key.LessThan, "Less" }, { Key.GreaterThan, "Greater" }, { Key.QuestionMark, "Question" },
            { Key.LeftBrace, "LeftCurlyBracket" }, { Key.RightBrace, "RightCurlyBracket" }
        };
        static readonly Dictionary<Key, KeyCode[]> s_Codes = new Dictionary<Key, KeyCode[]>();

        internal static KeyCode[] Codes(Key key)
        {
            if (s_Codes.TryGetValue(key, out var codes)) return codes;
            string name = key.ToString();
            if (!s_UnityNames.TryGetValue(key, out string names))
                names = name.Length == 4 && name.StartsWith("Key") ? "Alpha" + name[3] : name.Length == 4 && name.StartsWith("Pad") ? "Keypad" + name[3] : name;
            var list = new List<KeyCode>();
            foreach (var n in names.Split(' '))
                if (Enum.TryParse(n, out KeyCode c) && c != KeyCode.None) list.Add(c);
            return s_Codes[key] = list.ToArray();
        }

        internal static bool Held(Key key) { foreach (var c in Codes(key)) if (Input.GetKey(c)) return true; return false; }
        internal static bool Down(Key key) { foreach (var c in Codes(key)) if (Input.GetKeyDown(c)) return true; return false; }
        internal static bool HeldLastFrame(Key key)
        {
            foreach (var c in Codes(key)) if (Input.GetKey(c) ? !Input.GetKeyDown(c) : Input.GetKeyUp(c)) return true;
            return false;
        }
    }
}
