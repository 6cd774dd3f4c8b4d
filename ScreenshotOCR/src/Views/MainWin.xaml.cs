using System.ComponentModel;
using System.Windows;
using ScreenshotOCR.ViewModels;

namespace ScreenshotOCR.Views
{
    /// <summary>
    /// MainWin.xaml 的交互逻辑
    /// </summary>
    public partial class MainWin : Window
    {
        public MainWin()
        {
            // Named controls such as btn_Close stay null until this runs.
            InitializeComponent();
        }

        private void btn_Narrow_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Hands the close to the view model, which tells MainWinHelper the window is gone.
        /// </summary>
        private void MainWin_Closing(object sender, CancelEventArgs e)
        {
            (DataContext as MainWinViewModel)?.ExecuteWindowClosed.Execute(e);
        }
    }
}
