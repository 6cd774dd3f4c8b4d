/*
 * Collects a feedback message and a contact e-mail, checks both on the UI thread, then sends them
 * on a worker thread and shows the outcome. Send_Click disables the button, runs Send through
 * Task.Run, and its continuation goes back to the UI thread through Dispatcher.Invoke to set the
 * button and show the result. Send asks the host to zip its logs and attaches the file
 * base64-encoded when it exists. It posts this with the pid and info given to the constructor.
 * ShowResult pairs the text with the success or failure image kept in MainViewModel.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.ViewModels;

namespace CommonRegister.Views
{
    /// <summary>
    /// Feedback: a message and a contact e-mail, sent with the host's zipped logs to the account service.
    /// </summary>
    public partial class FeedBackView : Window
    {
        private readonly int pid;
        private readonly string info;

        public FeedBackView(CultureInfo culture, int pid, string info)
        {
            InitializeComponent();
            Language = XmlLanguage.GetLanguage(culture.IetfLanguageTag);
            this.pid = pid;
            this.info = info;
        }

        private void Send_Click(object sender, RoutedEventArgs e)
        {
            var message = MessageText.Text.Trim();
            var email = EmailBox.Text.Trim();
            if (message.Length == 0 || ViewHelper.CheckEmail(email) != 0)
            {
                // An empty message is reported before a bad e-mail; otherwise the e-mail check's
                // code is turned into its text.
                ShowResult(false, message.Length == 0 ? ViewHelper.GetResource("ComRg_Text_Feedback_message") : ViewHelper.GetResultText(ViewHelper.CheckEmail(email)));
                return;
            }
            SendButton.IsEnabled = false;
            Task.Run(() => Send(email, message)).ContinueWith(t => Dispatcher.Invoke(() =>
            {
                // After a successful send the button stays disabled, so the feedback cannot be
                // sent again from this window; any non-zero code lets the user retry.
                SendButton.IsEnabled = t.Result != 0;
                ShowResult(t.Result == 0, t.Result == 0 ? ViewHelper.GetResource("ComRg_Text_Feedback_sent") : ViewHelper.GetResultText(t.Result));
            }));
        }

        /// <summary>
        /// Zips the logs through CommonUrlAction.CompressLog and posts them with the message.
        /// </summary>
        private int Send(string email, string message)
        {
            var zip = CommonUrlAction.CompressLog?.Invoke();
            // Without a zip path or file, log_name and log go out as null and the message is sent
            // alone.
            var hasLog = !string.IsNullOrEmpty(zip) && File.Exists(zip);
            var request = new
            {
                pid,
                email,
                content = message,
                info,
                log_name = hasLog ? Path.GetFileName(zip) : null,
                log = hasLog ? Convert.ToBase64String(File.ReadAllBytes(zip)) : null
            };
            FeedBackHelper.WriteLog("send feedback, log=" + zip);
            return HttpClientHelper.Post<object>("/api/v1/feedback", request, data => { });
        }

        private void ShowResult(bool isSuccess, string text)
        {
            ResultText.Text = text;
            var image = isSuccess ? MainViewModel.Instance.SuccessImagePath : MainViewModel.Instance.FailedImagePath;
            ResultImage.Source = image == null ? null : new BitmapImage(new Uri(image));
        }
    }
}
