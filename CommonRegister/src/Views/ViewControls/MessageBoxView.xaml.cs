using System.Windows;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// A message with OK and, when its text is given, cancel.
    /// </summary>
    public partial class MessageBoxView : ViewControlBase
    {
        /// <summary>
        /// true for OK, false for cancel, null when the dialog was closed otherwise.
        /// </summary>
        public bool? DialogResult { get; private set; }

        public MessageBoxView(string content, string okText, string cancelText)
        {
            InitializeComponent();
            ContentText.Text = content;
            OkButton.Content = okText;
            CancelButton.Content = cancelText;
            CancelButton.Visibility = string.IsNullOrEmpty(cancelText) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Dialog?.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Dialog?.Close();
        }
    }
}
