using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace ScreenshotOCRCommon.Controls.ScreenShot
{
    /// <summary>
    /// Full-screen capture: shows a still of all screens, the user drags a region with the left
    /// mouse button and it is saved as JPEG to the path given. Esc closes without a capture.
    /// </summary>
    public class ScreenshotView : Window
    {
        /// <summary>
        /// Raised when the view has closed: true when a region was saved.
        /// </summary>
        public static Action<bool> CloseWindow;

        /// <summary>
        /// The file of the last capture; null while none was made by the current view.
        /// </summary>
        public static string Path { get; private set; }

        private readonly string _savePath;
        private readonly System.Drawing.Bitmap _screen;
        private readonly Canvas _canvas = new Canvas();
        private readonly Rectangle _selection = new Rectangle { Stroke = Brushes.Red, StrokeThickness = 1 };
        private Point _start;
        private bool _isSelecting;
        private bool _isCaptured;

        /// <param name="savePath">The JPEG file the region is saved to.</param>
        /// <param name="option">Passed by the callers; the capture does not depend on it.</param>
        public ScreenshotView(string savePath, bool option)
        {
            _savePath = savePath;
            Path = null;
            System.Drawing.Rectangle bounds = System.Windows.Forms.SystemInformation.VirtualScreen;
            _screen = new System.Drawing.Bitmap(bounds.Width, bounds.Height);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(_screen))
            {
                g.CopyFromScreen(bounds.Location, System.Drawing.Point.Empty, bounds.Size);
            }
            IntPtr hBitmap = _screen.GetHbitmap();
            _canvas.Background = new ImageBrush(Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()));
            DeleteObject(hBitmap);
            _canvas.Children.Add(_selection);
            Content = _canvas;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = true;
            Cursor = Cursors.Cross;
            Left = SystemParameters.VirtualScreenLeft;
            Top = SystemParameters.VirtualScreenTop;
            Width = SystemParameters.VirtualScreenWidth;
            Height = SystemParameters.VirtualScreenHeight;
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _start = e.GetPosition(_canvas);
            _isSelecting = true;
            CaptureMouse();
            UpdateSelection(_start);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_isSelecting)
                UpdateSelection(e.GetPosition(_canvas));
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (!_isSelecting)
                return;
            _isSelecting = false;
            ReleaseMouseCapture();
            // Screen pixels per unit of the window, which is laid out in device-independent units.
            double scale = _screen.Width / ActualWidth;
            Point end = e.GetPosition(_canvas);
            System.Drawing.Rectangle region = System.Drawing.Rectangle.Intersect(new System.Drawing.Rectangle(
                (int)(Math.Min(_start.X, end.X) * scale), (int)(Math.Min(_start.Y, end.Y) * scale),
                (int)(Math.Abs(end.X - _start.X) * scale), (int)(Math.Abs(end.Y - _start.Y) * scale)),
                new System.Drawing.Rectangle(0, 0, _screen.Width, _screen.Height));
            if (region.Width < 1 || region.Height < 1)
                return;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_savePath)));
            using (System.Drawing.Bitmap part = _screen.Clone(region, _screen.PixelFormat))
            {
                part.Save(_savePath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            Path = _savePath;
            _isCaptured = true;
            Close();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _screen.Dispose();
            CloseWindow?.Invoke(_isCaptured);
        }

        private void UpdateSelection(Point end)
        {
            Canvas.SetLeft(_selection, Math.Min(_start.X, end.X));
            Canvas.SetTop(_selection, Math.Min(_start.Y, end.Y));
            _selection.Width = Math.Abs(end.X - _start.X);
            _selection.Height = Math.Abs(end.Y - _start.Y);
        }
    }
}
