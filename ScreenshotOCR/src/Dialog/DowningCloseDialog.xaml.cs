using System.Windows;
using ScreenshotOCR.Enum;
using TS.UI.Controls;

namespace ScreenshotOCR.Dialog
{
    /// <summary>
    /// Message about the runtime download: no network, download failed, or the question whether
    /// to close the download dialog.
    /// </summary>
    public partial class DowningCloseDialog : ModernWindow
    {
        /// <summary>
        /// True once OK was clicked; DownlibDialogVM reads it after ShowDialog returns.
        /// </summary>
        public static bool IsSureClose;

        public DowningCloseDialog(DialogType dialogType)
        {
            InitializeComponent();
            IsSureClose = false;
            // The dialog type picks the message shown.
            DataContext = dialogType;
        }

        private void Sure_Click(object sender, RoutedEventArgs e)
        {
            IsSureClose = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
