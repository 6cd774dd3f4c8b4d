// Stand-in for TS.Common.Helper.MultProcessHelper: finds the other running copy of this program
// and brings its window forward.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace TS.Common.Helper
{
    /// <summary>
    /// Helpers for a program that runs as a single instance.
    /// </summary>
    public static class MultProcessHelper
    {
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Returns another running process of the same executable, or null.
        /// </summary>
        public static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id != current.Id && process.MainModule?.FileName == current.MainModule?.FileName)
                {
                    return process;
                }
            }
            return null;
        }

        /// <summary>
        /// Restores the main window of the given process and brings it to the foreground.
        /// </summary>
        public static void HandleRunningInstance(Process instance)
        {
            if (instance == null || instance.MainWindowHandle == IntPtr.Zero)
            {
                return;
            }
            ShowWindowAsync(instance.MainWindowHandle, SW_RESTORE);
            SetForegroundWindow(instance.MainWindowHandle);
        }
    }
}
