// Stand-in for WindowsInput.Events.KeyCode: the Windows virtual-key codes.
namespace WindowsInput.Events
{
    /// <summary>
    /// Windows virtual-key codes. The hook reports left and right Shift, Ctrl, Alt and Windows
    /// keys as <see cref="Shift"/>, <see cref="Control"/>, <see cref="Alt"/> and <see cref="LWin"/>;
    /// keys without a name here still arrive as their number.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Back = 8, Tab = 9, Clear = 12, Enter = 13,
        Shift = 16, Control = 17, Alt = 18, Pause = 19, CapsLock = 20,
        Escape = 27, Space = 32, PageUp = 33, PageDown = 34, End = 35, Home = 36,
        Left = 37, Up = 38, Right = 39, Down = 40, PrintScreen = 44, Insert = 45, Delete = 46,
        D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LWin = 91, RWin = 92, Apps = 93,
        NumPad0 = 96, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
        Multiply = 106, Add = 107, Separator = 108, Subtract = 109, Decimal = 110, Divide = 111,
        F1 = 112, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        F13, F14, F15, F16, F17, F18, F19, F20, F21, F22, F23, F24,
        NumLock = 144, Scroll = 145,
        Oem1 = 186, OemPlus = 187, OemComma = 188, OemMinus = 189, OemPeriod = 190, Oem2 = 191, Oem3 = 192,
        Oem4 = 219, Oem5 = 220, Oem6 = 221, Oem7 = 222
    }
}
