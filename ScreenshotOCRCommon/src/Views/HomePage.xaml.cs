using ScreenshotOCRCommon.ViewModels;
using System.Windows.Controls;

namespace ScreenshotOCRCommon.Views
{
    /// <summary>
    /// The home page: OCR language, recognised text and translation. A language the user picks
    /// goes to the view model's commands; selections set from the view model do not.
    /// </summary>
    public partial class HomePage : Page
    {
        public HomePage()
        {
            InitializeComponent();
        }

        private void OCRLanguageBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OCRLanguageBox.IsDropDownOpen && OCRLanguageBox.SelectedValue != null)
                ((HomePageVM)DataContext).OCRSelectItemClickCommand.Execute(OCRLanguageBox.SelectedValue);
        }

        private void TranslateLanguageBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TranslateLanguageBox.IsDropDownOpen && TranslateLanguageBox.SelectedValue != null)
                ((HomePageVM)DataContext).TranslatSelectItemClickCommand.Execute(TranslateLanguageBox.SelectedValue);
        }
    }
}
