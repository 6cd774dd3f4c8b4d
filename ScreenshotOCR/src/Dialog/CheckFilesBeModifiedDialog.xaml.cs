/*
 * Code-behind for a dialog window: the rich-text click handler asks the ProductLink singleton to
 * open the DisableLink link with an empty string argument, and the button click handler closes the
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using TS.UI.Controls;
using TSCommon;


namespace ScreenshotOCR.Dialog
{
    /// <summary>
    /// CheckFilesBeModifiedDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CheckFilesBeModifiedDialog : ModernWindow
    {
        public CheckFilesBeModifiedDialog()
        {
            InitializeComponent();
        }

        private void RichText_Click(object sender, RoutedEventArgs e)
        {
            ProductLink.Instance().JumpLink(ProductLinkType.DisableLink, string.Empty);

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
