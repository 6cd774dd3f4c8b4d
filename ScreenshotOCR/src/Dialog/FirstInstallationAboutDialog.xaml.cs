/*
 * Code-behind for a dialog window whose button closes it and whose first rich-text click handler
 * opens the MyTSCCLink product link through the ProductLink singleton.
 */
using System.Windows;
using System.Windows.Controls;
using TS.UI.Controls;
using TSCommon;


namespace ScreenshotOCR.Dialog
{
    /// <summary>
    /// FirstInstallationAboutDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FirstInstallationAboutDialog : ModernWindow
    {
        public FirstInstallationAboutDialog()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RichText_Click(object sender, RoutedEventArgs e)
        {
            // The empty string goes as the second argument, the same way the other dialog opens
            // its link.
            ProductLink.Instance().JumpLink(ProductLinkType.MyTSCCLink, string.Empty);
        }

        private void RichText_Click_1(object sender, RoutedEventArgs e)
        {

        }
    }
}
