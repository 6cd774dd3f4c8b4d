// Stand-in for ToastNotifications.Core.NotificationBase and MessageOptions: one notification,
// which the Notifier shows through its DisplayPart.
using System;

namespace ToastNotifications.Core
{
    /// <summary>
    /// Base of a notification: the text and the part that displays it.
    /// </summary>
    public abstract class NotificationBase
    {
        protected NotificationBase(string message, MessageOptions options)
        {
            Message = message;
        }

        /// <summary>
        /// The notification's text.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// The control shown in the notification's window.
        /// </summary>
        public abstract NotificationDisplayPart DisplayPart { get; }

        /// <summary>
        /// Set by the Notifier that shows this notification; closes its window.
        /// </summary>
        internal Action CloseAction { get; set; }

        /// <summary>
        /// Closes the notification's window.
        /// </summary>
        public void Close()
        {
            CloseAction?.Invoke();
        }
    }

    /// <summary>
    /// Per-message options. The app passes none, and none are honoured here.
    /// </summary>
    public class MessageOptions
    {
    }
}
