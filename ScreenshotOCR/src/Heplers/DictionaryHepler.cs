using ScreenshotOCRCommon.Enum;
using System.Collections.Generic;
using System.Windows.Input;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Turns the parts of a hotkey text into the modifiers and key a system hotkey is registered
    /// with.
    /// </summary>
    public static class DictionaryHepler
    {
        /// <summary>
        /// The modifier keys' texts and their modifier flags.
        /// </summary>
        public static Dictionary<string, HotkeyModifiers> SystemKeys = new Dictionary<string, HotkeyModifiers>
        {
            { "Ctrl", HotkeyModifiers.Control },
            { "Shift", HotkeyModifiers.Shift },
            { "Alt", HotkeyModifiers.Alt },
            { "Win", HotkeyModifiers.Win }
        };

        public static HotkeyModifiers StrToModifiersEnum(string key)
        {
            return SystemKeys[key];
        }

        /// <summary>
        /// The WPF key of a key's text (see KeyCodeExtensions).
        /// </summary>
        public static Key StrToKeyEnum(string key)
        {
            return KeyInterop.KeyFromVirtualKey((int)key.ToKeyCode());
        }
    }
}
