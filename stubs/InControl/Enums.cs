// Stand-in for InControl's Key, Mouse and InputControlType enums: the names the game's bindings and saved key layouts use.
namespace InControl
{
    public enum Key
    {
        None,
        Shift, Alt, Command, Control,
        LeftShift, LeftAlt, LeftCommand, LeftControl,
        RightShift, RightAlt, RightCommand, RightControl,
        Escape,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Backquote, Minus, Equals, Backspace, Tab,
        LeftBracket, RightBracket, Backslash, Semicolon, Quote, Return,
        Comma, Period, Slash, Space,
        Insert, Delete, Home, End, PageUp, PageDown,
        LeftArrow, UpArrow, RightArrow, DownArrow,
        Pad0, Pad1, Pad2, Pad3, Pad4, Pad5, Pad6, Pad7, Pad8, Pad9,
        Numlock, PadDivide, PadMultiply, PadMinus, PadPlus, PadEnter, PadPeriod,
        Clear, PadEquals, F13, F14, F15, AltGr, CapsLock,
        ExclamationMark, Tilde, At, Hash, Dollar, Percent, Caret, Ampersand, Asterisk,
        LeftParen, RightParen, Underscore, Plus, LeftBrace, RightBrace, Pipe, Colon,
        DoubleQuote, LessThan, GreaterThan, QuestionMark
    }

    public enum Mouse
    {
        None,
        LeftButton, RightButton, MiddleButton,
        NegativeX, PositiveX, NegativeY, PositiveY,
        PositiveScrollWheel, NegativeScrollWheel,
        Button4, Button5, Button6, Button7, Button8, Button9
    }

    public enum InputControlType
    {
        None = 0,
        LeftStickUp = 1, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Back = 100, Start, Select, System, Options, Pause, Menu, Share, Home, View, Power,
        TouchPadButton,
        LeftStickX = 200, LeftStickY, RightStickX, RightStickY, DPadX, DPadY
    }
}
