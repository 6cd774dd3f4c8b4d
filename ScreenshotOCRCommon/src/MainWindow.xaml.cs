using ScreenshotOCRCommon.ViewModels;
using System;
using System.Windows;

namespace ScreenshotOCRCommon
{
    /// <summary>
    /// The result window: its frame shows the home page with the recognised text.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Raised with the window when it has closed; the app subscribes.
        /// </summary>
        public static Action<Window> CloseCurrentWindow;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void MainFrame_Loaded(object sender, RoutedEventArgs e)
        {
            ((MainWindowVM)DataContext).ExecuteFrameLoaded.Execute(MainFrame);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            CloseCurrentWindow?.Invoke(this);
        }
    }
}
