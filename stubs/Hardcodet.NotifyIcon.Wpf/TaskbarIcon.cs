// Stand-in for Hardcodet.Wpf.TaskbarNotification.TaskbarIcon: a WPF tray icon over Windows Forms'
// NotifyIcon, with its icon, tooltip and WPF context menu.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Hardcodet.Wpf.TaskbarNotification
{
    /// <summary>
    /// Tray icon declared in XAML (typically as a resource). It shows from creation until
    /// <see cref="Dispose"/>; a right click opens <see cref="FrameworkElement.ContextMenu"/> at the
    /// mouse.
    /// </summary>
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register(
            "IconSource", typeof(ImageSource), typeof(TaskbarIcon),
            new PropertyMetadata(null, (d, e) => ((TaskbarIcon)d).SetIcon((ImageSource)e.NewValue)));

        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register(
            "ToolTipText", typeof(string), typeof(TaskbarIcon),
            new PropertyMetadata(null, (d, e) => ((TaskbarIcon)d).SetText((string)e.NewValue ?? string.Empty)));

        private readonly System.Windows.Forms.NotifyIcon _notifyIcon = new System.Windows.Forms.NotifyIcon();

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public TaskbarIcon()
        {
            _notifyIcon.MouseUp += NotifyIcon_MouseUp;
        }

        /// <summary>
        /// The icon's image (any WPF image, e.g. a pack URI in XAML).
        /// </summary>
        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        /// <summary>
        /// The text shown when the mouse rests on the icon; the tray shows its first 127 characters.
        /// </summary>
        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        /// <summary>
        /// Removes the icon from the tray.
        /// </summary>
        public void Dispose()
        {
            _notifyIcon.Visible = false;
            _notifyIcon.Dispose();
        }

        private void SetText(string text)
        {
            _notifyIcon.Text = text.Length > 127 ? text.Substring(0, 127) : text;
        }

        private void SetIcon(ImageSource source)
        {
            if (source is BitmapSource bitmap)
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(stream))
                    {
                        _notifyIcon.Icon = System.Drawing.Icon.FromHandle(image.GetHicon());
                    }
                }
                _notifyIcon.Visible = true;
            }
        }

        private void NotifyIcon_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Right || ContextMenu == null)
            {
                return;
            }
            if (ContextMenu.DataContext == null)
            {
                ContextMenu.DataContext = DataContext;
            }
            ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
            ContextMenu.IsOpen = true;
            // The menu closes on a click elsewhere only when its window is in the foreground.
            if (PresentationSource.FromVisual(ContextMenu) is HwndSource source)
            {
                SetForegroundWindow(source.Handle);
            }
        }
    }
}
