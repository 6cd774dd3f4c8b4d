using CommonRegister.HelpersInternal;
using CommonRegister.ViewModels.NewRegister;
using CommonRegister.Views.ViewControls;
using DllWrapper.Register;
using DllWrapper.Weblog;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// The host's way into the e-mail and password account (no licence wrapper): log-on state,
    /// automatic log-on, the log-on and account windows, log-out and the permission check.
    /// </summary>
    public class RegisterWithoutWrapperHelper
    {
        internal static readonly LogonAccountViewModel LogonViewModel = LogonAccountViewModel.Instance;

        internal static readonly AccountInfoViewModel AccountInfoViewModel = new AccountInfoViewModel();

        /// <summary>
        /// 是否已登录
        /// </summary>
        public static bool IsRegisted
        {
            get { return LogonViewModel.IsRegisted; }
        }

        /// <summary>
        /// Logs on in the background with the stored account, if one is stored.
        /// </summary>
        public static void AutoLogon()
        {
            LogonViewModel.AutoLogon();
        }

        /// <summary>
        /// Shows the account centre when logged on, else the log-on window.
        /// </summary>
        public static void ShowRegister()
        {
            if (IsRegisted)
            {
                DialogHelper.ShowSingtonDialog(new AccountView(), 700);
            }
            else
            {
                DialogHelper.ShowSingtonDialog(new LogonView(), ResourceDictionaryHelper.LogonBanner == null ? 500 : 700);
            }
        }

        /// <summary>
        /// Logs out; false when not logged on or when the host stopped it.
        /// </summary>
        public static bool LogOut()
        {
            return IsRegisted && LogonViewModel.LogOut();
        }

        /// <summary>
        /// The permission and device check: reports the computer count through
        /// CommonUrlAction.CheckPCNumberAction, then the permissions, in the background, through
        /// CommonUrlAction.GetPermissionsAction.
        /// </summary>
        public static void GetPermission()
        {
            if (!IsRegisted)
            {
                return;
            }
            LogonViewModel.CheckPCNumbs();
            // The host logs out when the computer count is exceeded: no stale permissions then.
            if (!IsRegisted)
            {
                return;
            }
            AccountInfoViewModel.GetZendeLioPermissions(LogonViewModel.ViewData.UserInfo?.access_token);
        }

        /// <summary>
        /// The page to open at start, if any.
        /// </summary>
        public static WebPage CheckWebPageUrlOnStart()
        {
            return WebLog.Instance().CheckWebPageUrlOnStart();
        }

        /// <summary>
        /// Tells the log-on result: success, or refused because the account has no more computers.
        /// </summary>
        public static void ShowLogonResultView(bool isSuccess)
        {
            var text = ViewHelper.GetResource(isSuccess ? "ComRg_Text_Logon_succeeded" : "ComRg_Text_No_more_computers");
            DialogHelper.ShowDialog(new MessageBoxView(text, ViewHelper.GetResource("ComRg_Text_OK"), ""), 522);
        }
    }
}
