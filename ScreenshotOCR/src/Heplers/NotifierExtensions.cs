using ScreenshotOCR.Controls;
using ScreenshotOCR.Enum;
using ToastNotifications;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Shows a CustomNotification with the icon of its kind. isClose and isScreenshot are passed
    /// on to the notification as they are.
    /// </summary>
    public static class NotifierExtensions
    {
        public static void ShowSuccess(this Notifier notifier, string message, bool isClose, bool isScreenshot)
        {
            notifier.Notify(() => new CustomNotification(message, IconType.Success, isClose, isScreenshot));
        }

        public static void ShowWarn(this Notifier notifier, string message, bool isClose, bool isScreenshot)
        {
            notifier.Notify(() => new CustomNotification(message, IconType.Warn, isClose, isScreenshot));
        }

        public static void ShowError(this Notifier notifier, string message, bool isClose, bool isScreenshot)
        {
            notifier.Notify(() => new CustomNotification(message, IconType.Error, isClose, isScreenshot));
        }

        public static void ShowWait(this Notifier notifier, string message, bool isClose, bool isScreenshot)
        {
            notifier.Notify(() => new CustomNotification(message, IconType.Wait, isClose, isScreenshot));
        }
    }
}
