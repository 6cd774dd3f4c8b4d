// Stand-in for ToastNotifications.Core.NotificationDisplayPart: the control a notification shows.
using System.Windows.Controls;

namespace ToastNotifications.Core
{
    /// <summary>
    /// Base of the control that displays a notification.
    /// </summary>
    public class NotificationDisplayPart : UserControl
    {
        /// <summary>
        /// The notification bound by <see cref="Bind"/>.
        /// </summary>
        public NotificationBase Notification { get; private set; }

        /// <summary>
        /// Attaches the notification; it becomes the DataContext, so the part's XAML binds to its
        /// properties.
        /// </summary>
        public void Bind(NotificationBase notification)
        {
            Notification = notification;
            DataContext = notification;
        }

        /// <summary>
        /// Closes the bound notification.
        /// </summary>
        public void OnClose()
        {
            Notification?.Close();
        }
    }
}
