using System.Windows;
using TS.UI.Controls;

namespace ScreenshotOCR.Dialog
{
    /// <summary>
    /// Tells the user the program crashed; the crash reporter has written its report.
    /// </summary>
    public partial class CollapseDialog : ModernWindow
    {
        public CollapseDialog()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
