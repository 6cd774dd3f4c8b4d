// Stand-in for ToastNotifications.Notifier: shows each notification's display part in a small
// topmost window at a corner of the screen (or of a window) until it is closed, cleared or its
// lifetime ends.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using ToastNotifications.Core;
using ToastNotifications.Lifetime.Clear;

namespace ToastNotifications
{
    /// <summary>
    /// Shows notifications as small topmost windows stacked at one corner. Callable from any
    /// thread: the work runs on the application's dispatcher.
    /// </summary>
    public class Notifier : IDisposable
    {
        private readonly NotifierConfiguration _configuration = new NotifierConfiguration();
        private readonly List<Window> _windows = new List<Window>();
        private readonly Dispatcher _dispatcher = Application.Current.Dispatcher;
        private bool _disposed;

        /// <summary>
        /// Creates a notifier; configureAction sets its position and lifetime.
        /// </summary>
        public Notifier(Action<NotifierConfiguration> configureAction)
        {
            configureAction?.Invoke(_configuration);
        }

        /// <summary>
        /// Creates the notification on the dispatcher and shows it.
        /// </summary>
        public void Notify<TNotification>(Func<TNotification> createNotification) where TNotification : NotificationBase
        {
            _dispatcher.Invoke(() =>
            {
                if (!_disposed)
                {
                    Show(createNotification());
                }
            });
        }

        /// <summary>
        /// Closes every notification of this notifier.
        /// </summary>
        public void ClearMessages(ClearAll clearStrategy)
        {
            _dispatcher.Invoke(() =>
            {
                foreach (Window window in _windows.ToArray())
                {
                    window.Close();
                }
            });
        }

        /// <summary>
        /// Closes every notification; later ones are not shown.
        /// </summary>
        public void Dispose()
        {
            ClearMessages(new ClearAll());
            _disposed = true;
        }

        private void Show(NotificationBase notification)
        {
            Window window = new Window
            {
                Content = notification.DisplayPart,
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                Topmost = true,
                ShowInTaskbar = false,
                ShowActivated = false
            };
            // WPF makes the first window created the application's MainWindow: never a toast.
            if (Application.Current.MainWindow == window)
            {
                Application.Current.MainWindow = null;
            }
            notification.CloseAction = () =>
            {
                if (_windows.Contains(window))
                {
                    window.Close();
                }
            };
            window.Closed += (s, e) =>
            {
                _windows.Remove(window);
                Arrange();
            };
            _windows.Add(window);
            window.Show();
            Arrange();
            if (_configuration.Lifetime > TimeSpan.Zero)
            {
                DispatcherTimer timer = new DispatcherTimer { Interval = _configuration.Lifetime };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    notification.Close();
                };
                timer.Start();
            }
        }

        /// <summary>
        /// Stacks the open windows from the configured corner, the oldest nearest to it.
        /// </summary>
        private void Arrange()
        {
            Window parent = _configuration.ParentWindow;
            Rect area = parent != null && parent.IsVisible
                ? new Rect(parent.Left, parent.Top, parent.ActualWidth, parent.ActualHeight)
                : SystemParameters.WorkArea;
            bool right = _configuration.Corner == Corner.TopRight || _configuration.Corner == Corner.BottomRight;
            bool bottom = _configuration.Corner == Corner.BottomLeft || _configuration.Corner == Corner.BottomRight;
            double offset = _configuration.OffsetY;
            foreach (Window window in _windows)
            {
                window.Left = right ? area.Right - window.ActualWidth - _configuration.OffsetX : area.Left + _configuration.OffsetX;
                window.Top = bottom ? area.Bottom - offset - window.ActualHeight : area.Top + offset;
                offset += window.ActualHeight;
            }
        }
    }
}
