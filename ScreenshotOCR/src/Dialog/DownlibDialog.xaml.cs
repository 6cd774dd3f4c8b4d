using ScreenshotOCR.ViewModels;
using TS.UI.Controls;

namespace ScreenshotOCR.Dialog
{
    /// <summary>
    /// Shown while the runtime downloads; closing it asks first (DownlibDialogVM.OnClosing).
    /// </summary>
    public partial class DownlibDialog : ModernWindow
    {
        public DownlibDialog()
        {
            InitializeComponent();
            DataContext = new DownlibDialogVM();
        }
    }
}
