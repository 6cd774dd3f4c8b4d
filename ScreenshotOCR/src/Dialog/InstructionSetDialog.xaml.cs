using System.Windows;
using ScreenshotOCR.Enum;
using TS.UI.Controls;

namespace ScreenshotOCR.Dialog
{
    /// <summary>
    /// Message about the processor's instruction set or the runtime install result.
    /// </summary>
    public partial class InstructionSetDialog : ModernWindow
    {
        public InstructionSetDialog(DialogType dialogType)
        {
            InitializeComponent();
            // The dialog type picks the message shown.
            DataContext = dialogType;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
