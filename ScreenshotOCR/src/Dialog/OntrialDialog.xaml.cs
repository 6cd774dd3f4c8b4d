using System.Windows;
using ScreenshotOCR.ViewModels;
using TS.UI.Controls;

namespace ScreenshotOCR.Dialog
{
    /// <summary>
    /// Shown when the day's free recognitions (isOCR) or translations are used up; its page
    /// follows OntrialDialogVM.OntrialDialogPageType.
    /// </summary>
    public partial class OntrialDialog : ModernWindow
    {
        public OntrialDialog(bool isOCR)
        {
            InitializeComponent();
            txt_OCRLimit.Visibility = isOCR ? Visibility.Visible : Visibility.Collapsed;
            txt_TrLimit.Visibility = isOCR ? Visibility.Collapsed : Visibility.Visible;
            OntrialDialogVM vm = new OntrialDialogVM();
            // The register window opens next; this dialog closes so it does not cover it.
            vm.ClickShowRegister = Close;
            DataContext = vm;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
