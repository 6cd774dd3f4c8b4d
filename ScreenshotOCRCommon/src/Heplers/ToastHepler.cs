using System;
using System.Windows;

namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// Toasts the OCR flow shows; the app assigns them (owner window, or null, and the text).
    /// </summary>
    public static class ToastHepler
    {
        public static Action<Window, string> ShowWait;

        public static Action<Window, string> ShowWarn;

        public static Action<Window, string> ShowSuccess;

        public static Action<Window> Dispose;
    }
}
