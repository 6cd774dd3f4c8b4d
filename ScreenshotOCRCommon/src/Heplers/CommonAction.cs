using System;

namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// Actions the app hands in: statistics reports and the log-on and buy buttons.
    /// </summary>
    public static class CommonAction
    {
        /// <summary>
        /// Sends a statistics report (category, action, label); set by the app.
        /// </summary>
        public static Action<string, string, string> GACollectAction;

        public static event Action LogonAction;

        public static event Action RegisterAction;

        public static void OnGACollect(string category, string action, string label)
        {
            GACollectAction?.Invoke(category, action, label);
        }

        public static void ClickLogonbtn()
        {
            LogonAction?.Invoke();
        }

        public static void ClickRegisterbtn()
        {
            RegisterAction?.Invoke();
        }
    }
}
