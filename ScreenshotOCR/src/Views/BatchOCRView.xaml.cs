using ScreenshotOCR.ViewModels;
using TS.UI.Controls;

namespace ScreenshotOCR.Views
{
    /// <summary>
    /// Batch OCR window over the shared BatchOCRVM.Instance; MenuCommands.OpenBatchOCR opens it
    /// and tracks whether it is open.
    /// </summary>
    public partial class BatchOCRView : ModernWindow
    {
        public BatchOCRView()
        {
            InitializeComponent();
            DataContext = BatchOCRVM.Instance;
        }
    }
}
