/*
 * Logs on through LogonAccountViewModel when the register type is Domestic. Otherwise it logs on
 * through LogonViewModel, with the password box used for a serial code and the account links
 * hidden. A click clears the error and starts the log-on, and the outcome arrives later through
 * OnViewProcessEnded, which closes the dialog on success or shows the result text. Sign-up and
 * reset replace the dialog content with a SignupView.
 */
using System.Windows;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.ViewModels.NewRegister;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// Log-on with e-mail and password (Domestic), with the ways to sign up and to reset the
    /// password; or with e-mail and serial code (Common).
    /// </summary>
    public partial class LogonView : ViewControlBase
    {
        /// <summary>
        /// Fixed for each instance from the register type in force when the view is created.
        /// </summary>
        private readonly bool isAccount = ResourceDictionaryHelper.RegisterType == EnumRegisterType.Domestic;

        public LogonView()
        {
            InitializeComponent();
            if (!isAccount)
            {
                PasswordLabel.Text = ViewHelper.GetResource("ComRg_Text_Serial_code");
                AccountLinks.Visibility = Visibility.Collapsed;
            }
        }

        private void Logon_Click(object sender, RoutedEventArgs e)
        {
            ErrorText.Text = "";
            if (isAccount)
            {
                LogonAccountViewModel.Instance.Logon(EmailBox.Text.Trim(), PasswordBox.Password);
            }
            else
            {
                // Unlike the account path, the serial code is trimmed as well.
                LogonViewModel.Instance.LogonOnByEmail(EmailBox.Text.Trim(), PasswordBox.Password.Trim());
            }
        }

        private void Signup_Click(object sender, RoutedEventArgs e)
        {
            Dialog?.SetContent(new SignupView(false));
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            Dialog?.SetContent(new SignupView(true));
        }

        internal override void OnViewProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            // The base forwards every finished operation of every view model, so only a Completed
            // run of one of the two log-on singletons counts here.
            if (operatetype != EnumCommonRegisterOperateType.Completed || (viewData != LogonAccountViewModel.Instance.ViewData && viewData != LogonViewModel.Instance.ViewData))
            {
                return;
            }
            if (viewData.ResultValue == 0)
            {
                Dialog?.Close();
            }
            else
            {
                ErrorText.Text = ViewHelper.GetResultText(viewData.ResultValue);
            }
        }
    }
}
