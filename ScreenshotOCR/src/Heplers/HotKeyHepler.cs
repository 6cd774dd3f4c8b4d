using ScreenshotOCRCommon.Enum;
using ScreenshotOCRCommon.Heplers;
using System.Windows;
using System.Windows.Input;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Tells whether a key combination is free as a system hotkey.
    /// </summary>
    public static class HotKeyHepler
    {
        /// <summary>
        /// Registers the combination on the window under the id and releases it again; true when
        /// the registration succeeded, false when the system or another program holds it.
        /// </summary>
        public static bool CheckHotkeys(Window window, HotkeyModifiers modifiers, Key key, int id)
        {
            using (HotKey hotKey = new HotKey(window, modifiers, key, id))
            {
                return hotKey.IsRegistered;
            }
        }
    }
}
