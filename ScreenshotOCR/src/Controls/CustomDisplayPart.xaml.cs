/*
 * Shows a CustomNotification as a toast: the constructor builds the XAML view and binds it to the
 * notification, and the button and the text block left-click both close the toast.
 */
using System.Windows;
using System.Windows.Input;
using ScreenshotOCR.Enum;
using ToastNotifications.Core;

namespace ScreenshotOCR.Controls
{
    /// <summary>
    /// CustomDisplayPart.xaml 的交互逻辑
    /// </summary>
    public partial class CustomDisplayPart : NotificationDisplayPart
    {
        public CustomDisplayPart(CustomNotification customNotification)
        {
            InitializeComponent();

            // Bind runs after InitializeComponent so the controls it binds already exist.
            Bind(customNotification);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OnClose();
        }

        private void TextBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The static flag is cleared before closing, so the toast is closed only after the
            // flag is set.
            App.iSShowscreenshotToast = false;
            OnClose();
        }
    }
}
