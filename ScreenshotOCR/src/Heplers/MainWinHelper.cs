using ScreenshotOCR.Views;
using System.Windows;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Opens, minimizes and forgets the one main window.
    /// </summary>
    public static class MainWinHelper
    {
        private static MainWin _mainWin;

        /// <summary>
        /// Opens the main window, or brings the open one forward.
        /// </summary>
        public static void OpenMainWin()
        {
            if (_mainWin == null)
            {
                _mainWin = new MainWin();
                _mainWin.Show();
            }
            _mainWin.WindowState = WindowState.Normal;
            _mainWin.Activate();
        }

        public static void MinMainWin()
        {
            if (_mainWin != null)
            {
                _mainWin.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// Called when the main window closes, so the next OpenMainWin makes a new one.
        /// </summary>
        public static void Closed()
        {
            _mainWin = null;
        }
    }
}
