using System;
using System.Runtime.InteropServices;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// The user32 calls that bring a window of the running copy forward.
    /// </summary>
    public static class WinApiHelper
    {
        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        /// <summary>
        /// The top-level window with this title, or IntPtr.Zero.
        /// </summary>
        public static IntPtr FindWindow(string windowName)
        {
            return FindWindow(null, windowName);
        }

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
