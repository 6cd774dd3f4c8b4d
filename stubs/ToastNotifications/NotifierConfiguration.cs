// Stand-in for the settings of a ToastNotifications.Notifier: where its notifications stand and
// how long they stay.
using System;
using System.Windows;

namespace ToastNotifications
{
    /// <summary>
    /// Settings handed to the Notifier's constructor.
    /// </summary>
    public class NotifierConfiguration
    {
        /// <summary>
        /// The window whose corner the notifications stand in; null (or a hidden window) puts them
        /// in the corner of the primary screen's work area.
        /// </summary>
        public Window ParentWindow { get; set; }

        /// <summary>
        /// The corner; notifications stack from it towards the middle.
        /// </summary>
        public Corner Corner { get; set; } = Corner.BottomRight;

        /// <summary>
        /// Distance from the corner, across and down (device-independent pixels).
        /// </summary>
        public double OffsetX { get; set; } = 10;

        public double OffsetY { get; set; } = 10;

        /// <summary>
        /// How long a notification stays; zero keeps it until it is closed or cleared.
        /// </summary>
        public TimeSpan Lifetime { get; set; } = TimeSpan.Zero;
    }

    /// <summary>
    /// A corner of the screen or window.
    /// </summary>
    public enum Corner
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
