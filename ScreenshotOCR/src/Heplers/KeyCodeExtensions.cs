using System;
using WindowsInput.Events;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Converts between one key of a hotkey text (the parts of "Ctrl+Shift+A") and its KeyCode.
    /// Modifiers are written "Ctrl", "Shift", "Alt" and "Win", the digit keys "0" to "9", every
    /// other key by its KeyCode name.
    /// </summary>
    public static class KeyCodeExtensions
    {
        /// <summary>
        /// The KeyCode of a key's text (a name, ignoring case, or a number); KeyCode.None for text that
        /// names no key.
        /// </summary>
        public static KeyCode ToKeyCode(this string key)
        {
            switch (key)
            {
                case "Ctrl":
                    return KeyCode.Control;
                case "Win":
                    return KeyCode.LWin;
            }
            if (key.Length == 1 && char.IsDigit(key[0]))
            {
                return KeyCode.D0 + (key[0] - '0');
            }
            return System.Enum.TryParse(key, true, out KeyCode keyCode) ? keyCode : KeyCode.None;
        }

        /// <summary>
        /// The text of a key, as ToKeyCode reads it back.
        /// </summary>
        public static string ToStr(this KeyCode keyCode)
        {
            switch (keyCode)
            {
                case KeyCode.Control:
                    return "Ctrl";
                case KeyCode.LWin:
                case KeyCode.RWin:
                    return "Win";
            }
            if (keyCode >= KeyCode.D0 && keyCode <= KeyCode.D9)
            {
                return (keyCode - KeyCode.D0).ToString();
            }
            return keyCode.ToString();
        }
    }
}
