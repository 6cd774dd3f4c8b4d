using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ScreenshotOCR.ViewModels;
using ScreenshotOCR.ViewModels.SettingData;

namespace ScreenshotOCR.Views
{
    /// <summary>
    /// SetUpView.xaml 的互動邏輯
    /// </summary>
    public partial class SetUpView : TS.UI.Controls.ModernWindow
    {
        private SetUpVM _vm;
        public SetUpView()
        {
            InitializeComponent();
        }

        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _vm = new SetUpVM();
            this.DataContext = _vm;
        }

        /// <summary>
        /// Handles PreviewMouseLeftButtonUp despite its name; sender is always a ComboBox from the
        /// templates.
        /// </summary>
        private void ComboBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ComboBox c = (ComboBox)sender;
            // Toggling lets a single click both open and close the list.
            c.IsDropDownOpen = !c.IsDropDownOpen;

        }
    }
}
