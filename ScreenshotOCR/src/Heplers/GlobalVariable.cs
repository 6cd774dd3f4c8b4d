using System.Collections.Generic;
using WindowsInput.Events.Sources;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// The global keyboard source and the hotkey listeners built on it, keyed by hotkey text
    /// (for example "Ctrl+Shift+A"), one dictionary for each of the three hotkeys.
    /// </summary>
    public static class GlobalVariable
    {
        public static IKeyboardEventSource Keyboard;

        public static Dictionary<string, KeyChordEventSource> Listener = new Dictionary<string, KeyChordEventSource>();

        public static Dictionary<string, KeyChordEventSource> BatchListener = new Dictionary<string, KeyChordEventSource>();

        public static Dictionary<string, KeyChordEventSource> ImportImageListener = new Dictionary<string, KeyChordEventSource>();
    }
}
