/*
 * A modal-style window with two actions: the button closes it, and the rich text click opens the
 * registration window.
 */
using System.Windows;
using CommonRegister.Helpers;
using TS.UI.Controls;

namespace ScreenshotOCR.Dialog
{
    /// <summary>
    /// AbnormalDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AbnormalDialog : ModernWindow
    {
        public AbnormalDialog()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RichText_Click(object sender, RoutedEventArgs e)
        {
            // The dialog stays open while the registration window is shown.
            RegisterWithoutWrapperHelper.ShowRegister();
        }

    }
}
