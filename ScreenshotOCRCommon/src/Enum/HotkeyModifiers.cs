using System;

namespace ScreenshotOCRCommon.Enum
{
    /// <summary>
    /// Modifier keys of a system hotkey, with the values RegisterHotKey takes.
    /// </summary>
    [Flags]
    public enum HotkeyModifiers
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Win = 8
    }
}
