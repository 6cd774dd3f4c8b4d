/*
 * Shows the account centre bound to the shared account view model's data, with the logged-on user
 * name, and starts loading permissions and orders when it is created. Buy and help open links, and
 * log-out closes the hosting dialog only when LogOut returns true.
 */
using System.Windows;
using CommonRegister.Helpers;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// The account centre: the account's permissions and orders, buying, help and log-out.
    /// </summary>
    public partial class AccountView : ViewControlBase
    {
        public AccountView()
        {
            InitializeComponent();
            var accountInfo = RegisterWithoutWrapperHelper.AccountInfoViewModel;
            var logon = RegisterWithoutWrapperHelper.LogonViewModel.ViewData;
            DataContext = accountInfo.ViewData;
            EmailText.Text = logon.UserName;
            // With no UserInfo the token passed is null, and both requests get the same token.
            accountInfo.GetZendeLioPermissions(logon.UserInfo?.access_token);
            accountInfo.GetZendeLioOrderInfo(logon.UserInfo?.access_token);
        }

        private void Buy_Click(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnJumpLink(EnumLinkType.Purchase);
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnJumpLink(EnumLinkType.HelpCenter);
        }

        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            if (RegisterWithoutWrapperHelper.LogOut())
            {
                Dialog?.Close();
            }
        }
    }
}
