/*
 * Gives the ToastNotifications library a notification model with an icon type and two flags; the
 * library reads DisplayPart to get the view, and the model passes itself to that view so the view
 * can bind to these properties.
 */
using ScreenshotOCR.Enum;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ToastNotifications.Core;

namespace ScreenshotOCR.Controls
{
    public class CustomNotification : NotificationBase, INotifyPropertyChanged
    {
        CustomDisplayPart _displayPart;
        /// <summary>
        /// The view is created on first access and the same instance is returned on every later
        /// access.
        /// </summary>
        public override NotificationDisplayPart DisplayPart => _displayPart ?? (_displayPart = new CustomDisplayPart(this));

        public CustomNotification(string message, IconType iconType, bool isClose = false, bool isScreenshot = false,
            MessageOptions options = null)
            : base(message, options)
        {
            // The message also goes to the base constructor; this property keeps a settable copy
            // for the view to read.
            Message = message;
            IconType = iconType;
            IsClose = isClose;
            IsScreenshot = isScreenshot;
        }

        public string Message
        {
            get;set;
        }

        public IconType IconType
        {
            get;set;
        }

        public bool IsClose
        {
            get; set;
        }
        public bool IsScreenshot
        {
            get; set;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value
            // if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
