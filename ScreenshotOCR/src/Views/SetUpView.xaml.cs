using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ScreenshotOCR.ViewModels;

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
            // Reads the saved hotkeys as the baselines every later change is judged against.
            _vm.HotKeyGirdLoadCommand.Execute(null);
        }

        /// <summary>
        /// Saves a pending hotkey edit as the close button of the view model would.
        /// </summary>
        private void ModernWindow_Closing(object sender, CancelEventArgs e)
        {
            _vm?.CloseCommand.Execute(null);
            _vm?.Dispose();
        }

        /// <summary>
        /// A focused hotkey box takes the next keys pressed: it is emptied and its flag raised, so
        /// the view model's key handler builds the new chord into it.
        /// </summary>
        private void HotKey_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
            {
                return;
            }
            if (sender == tb_HotKey)
            {
                _vm.NewHotKey = string.Empty;
                _vm.HotKeyIsFocus = true;
            }
            else if (sender == tb_BatchHotKey)
            {
                _vm.NewBatchHotKey = string.Empty;
                _vm.BatchhotKeyIsFocus = true;
            }
            else
            {
                _vm.NewImportImageHotKey = string.Empty;
                _vm.ImportImagehotKeyIsFocus = true;
            }
        }

        private void HotKey_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
            {
                return;
            }
            _vm.HotKeyIsFocus = false;
            _vm.BatchhotKeyIsFocus = false;
            _vm.ImportImagehotKeyIsFocus = false;
            // A box left without a new chord shows its saved hotkey again.
            if (string.IsNullOrEmpty(_vm.NewHotKey))
            {
                _vm.NewHotKey = SavedHotKey("HotKey");
            }
            if (string.IsNullOrEmpty(_vm.NewBatchHotKey))
            {
                _vm.NewBatchHotKey = SavedHotKey("BatchIdentification");
            }
            if (string.IsNullOrEmpty(_vm.NewImportImageHotKey))
            {
                _vm.NewImportImageHotKey = SavedHotKey("ImportPicture");
            }
        }

        private static string SavedHotKey(string key)
        {
            return ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == key).Value.ToString();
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
