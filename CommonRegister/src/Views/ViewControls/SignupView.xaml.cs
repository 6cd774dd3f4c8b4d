/*
 * Runs sign-up, or a password reset when isReset, through a view model of its own; only the title,
 * button and password label differ between the two. Send code and OK clear the message and call
 * the view model. The results come back through OnViewProcessEnded, filtered to this view's data:
 * a code request shows a sent notice or the error, and a successful Completed run returns to a new
 * LogonView.
 */
using System.Windows;
using CommonRegister.Enums;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.ViewModels.NewRegister;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// Sign-up, or password reset, with a code e-mailed to the address; back to log-on when done.
    /// </summary>
    public partial class SignupView : ViewControlBase
    {
        private readonly SignupAccountViewModel vm;

        public SignupView(bool isReset)
        {
            InitializeComponent();
            // A fresh instance for each view, so the ViewData check in OnViewProcessEnded matches
            // only this view's requests.
            vm = isReset ? new ResetAccountPasswordViewModel() : new SignupAccountViewModel();
            TitleText.Text = ViewHelper.GetResource(isReset ? "ComRg_Text_Forgot_password" : "ComRg_Text_Sign_up");
            OkButton.Content = TitleText.Text;
            PasswordLabel.Text = ViewHelper.GetResource(isReset ? "ComRg_Text_New_password" : "ComRg_Text_Password");
        }

        private void SendCode_Click(object sender, RoutedEventArgs e)
        {
            MessageText.Text = "";
            vm.GetVertifyCode(EmailBox.Text.Trim());
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            MessageText.Text = "";
            // The e-mail and code are trimmed, but the password is passed as typed.
            vm.DoAction(EmailBox.Text.Trim(), CodeBox.Text.Trim(), PasswordBox.Password);
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            Dialog?.SetContent(new LogonView());
        }

        internal override void OnViewProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            if (viewData != vm.ViewData)
            {
                return;
            }
            // Operation types other than these two are ignored.
            if (operatetype == EnumCommonRegisterOperateType.GetVertifyCode)
            {
                MessageText.Text = viewData.ResultValue == 0 ? ViewHelper.GetResource("ComRg_Text_Code_sent") : ViewHelper.GetResultText(viewData.ResultValue);
            }
            else if (operatetype == EnumCommonRegisterOperateType.Completed)
            {
                if (viewData.ResultValue == 0)
                {
                    Dialog?.SetContent(new LogonView());
                }
                else
                {
                    MessageText.Text = ViewHelper.GetResultText(viewData.ResultValue);
                }
            }
        }
    }
}
