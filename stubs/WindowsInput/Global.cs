// Stand-in for WindowsInput's global capture entry point: a keyboard event source over a user32
// low-level keyboard hook.
using WindowsInput.Events.Sources;

namespace WindowsInput
{
    /// <summary>
    /// System-wide input capture.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Creates a keyboard source whose hook runs on its own thread; its events are raised in
        /// order on a worker thread, never on the caller's. true installs the hook at once; false
        /// gives a source that raises nothing.
        /// </summary>
        public static IKeyboardEventSource KeyboardAsync(bool CaptureKeyboard = true)
        {
            return new KeyboardHookSource(CaptureKeyboard);
        }
    }

    /// <summary>
    /// The same entry point under the form <c>Capture.Global.KeyboardAsync</c>.
    /// </summary>
    public static class Capture
    {
        public static class Global
        {
            public static IKeyboardEventSource KeyboardAsync(bool CaptureKeyboard = true)
            {
                return WindowsInput.Global.KeyboardAsync(CaptureKeyboard);
            }
        }
    }
}
