/*
 * Public entry point for the account-based registration flow: it exposes login state, shows the
 * login or account windows, runs the purchase page and manages the user's registered devices.
 * State lives in LogonViewModel.Instance, captured by the static constructor, and every query or
 * device call goes through it. On the purchase path, an embedded browser's page script reports the
 * order. The order is then registered on a background task, success is announced through
 * CommonUrlAction events, and the result is sent back to the page. If the embedded browser cannot
 * be set up, the URL is handed to the host through CommonUrlAction.OnOpenBrowser instead.
 */
using System;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows;
using CommonRegister.Enums;
using CommonRegister.Global;
using CommonRegister.HelpersInternal;
using CommonRegister.Models.HttpJsons;
using CommonRegister.ViewModels;
using CommonRegister.ViewModels.NewRegister;
using CommonRegister.Views.ViewControls;
using CommonRegister.Web;
using CommonRegister.Web.JSObj;
using DllWrapper.Register;
using DllWrapper.Weblog;

namespace CommonRegister.Helpers
{
    public class NewRegisterBuyHelper
    {
        /// <summary>
        /// 新账户系统登录ViewModel
        /// </summary>
        internal readonly static LogonViewModel LogonViewModel;

        internal readonly static AccountInfoViewModel AccountInfoViewModel;

        static NewRegisterBuyHelper()
        {
            // Captures the shared login view model once; IsRegisted, UserInfo and all device
            // checks read through this field.
            LogonViewModel = LogonViewModel.Instance;
            AccountInfoViewModel = new AccountInfoViewModel();
            ResourceDictionaryHelper.Init();
        }

        /// <summary>
        /// Holds whatever window other code stores here; CloseRegisterWin closes it when it is set.
        /// </summary>
        internal static Window CurrentRegisterWin { get; set; }

        /// <summary>
        /// 是否已登录
        /// </summary>
        public static bool IsRegisted
        {
            get { return LogonViewModel.IsRegisted; }
        }

        /// <summary>
        /// 用户信息
        /// </summary>
        public static LogonResponseData UserInfo
        {
            // IsExceedDeviceLimit checks this for null to decide whether a user is logged in.
            get { return LogonViewModel.ViewData.UserInfo; }
        }

        /// <summary>
        /// 自动登录(有保存邮箱和密码时才会自动登录)
        /// </summary>
        public static void AutoLogon()
        {
            LogonViewModel.AutoLogon();
        }

        #region   提供的购买接口
        /// <summary>
        /// 打开第三方浏览器
        /// </summary>
        /// <param name="url">需要加载的购买链接地址</param>
        /// <param name="owner">窗体拥有者</param>
        /// <param name="webHeight">购买窗体高度</param>
        /// <param name="isUseWebBrowser">是否使用IE游览器渲染</param>
        /// <param name="registerFun">注册的逻辑函数</param>
        /// <param name="checkRegister">检查注册成功后的逻辑函数</param>
        private static void ShowBrowser(string url, Window owner, double webHeight, bool isUseWebBrowser,
            Func<string, string, bool> registerFun, Action<Window> checkRegister = null)
        {
            bool isSuccess = true;
            try
            {
                ExtendedWebBrowser.SetBrowserEmulation();

                LogHelper.WriteLog("ShowCNBuy website:url=" + url);
                //设置需要交互的js函数对象
                BuyObjForScript buyObj = new BuyObjForScript();
                //设置游览器渲染方式
                BrowserViewBase win = null;
                // true selects WebBrowserView, the IE rendering named by the parameter, and false
                // selects BrowserView; both get the same script object and callbacks.
                if (isUseWebBrowser)
                {
                    win = new WebBrowserView(buyObj, webHeight);
                }
                else
                {
                    win = new BrowserView(buyObj, webHeight);
                }

                buyObj.ActionGetOrderInfo = s =>
                {
                    // The order JSON is parsed on the thread that calls this callback; only the
                    // registration step runs on the background task.
                    var orderinfo = s.DeserializeObject<OrderInfoJson>();
                    //异步处理，避免卡死浏览器
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            LogHelper.WriteLog("CNBuy get order info:" + s);
                            // registerFun gets the order's email and code. It is either the
                            // account-system login or WebLog.Instance().Register, as chosen by the
                            // public caller.
                            bool flag = registerFun(orderinfo.Email, orderinfo.Code);
                            LogHelper.WriteLog(string.Format("CNBuy register result:{0}", flag));
                            if (flag)
                            {
                                // On success the state change, the thank-you link and the GA event
                                // are raised in that order, and then checkRegister runs against
                                // the owner window.
                                CommonUrlAction.OnRegisterStateChanged(RegisterResult.Success, null);
                                CommonUrlAction.OnRegisterSuccessNaviWebUrl();
                                CommonUrlAction.OnGACollect("BuyFunction_CN", "ProductAutoRegisteredSuc");
                                if (checkRegister != null)
                                {
                                    checkRegister(owner);
                                }
                            }
                            else
                            {
                                CommonUrlAction.OnGACollect("BuyFunction_CN", "AutoRegistFailedOnH5Page", "ProgramIssues");
                            }
                            // The outcome, true or false, is sent to the page's activeState
                            // function; this is skipped if an exception occurs above.
                            win.InvokeScript("activeState", flag);
                        }
                        catch (Exception e)
                        {
                            LogHelper.WriteExceptionLog("ShowCNBuy Register", e);

                        }
                    });
                };

                //查看服务协议函数处理
                buyObj.ActionGetAgreementUrl = new Action<string>((agreementUrl) =>
                {
                    // Agreement links are not loaded in the embedded view; they go to the host
                    // through OpenBrowserAction.
                    CommonUrlAction.OnOpenBrowser(agreementUrl);
                });

                win.ActionGABuy = () =>
                {
                    CommonUrlAction.OnGACollect("BuyFunction_CN", "WebSiteUrlClicks");
                };
                win.ActionGASupport = () =>
                {
                    CommonUrlAction.OnGACollect("BuyFunction_CN", "OnlineServiceClicks");
                };

                win.OpenUrl(url);
                CommonUrlAction.OnGACollect("BuyFunction_CN", "OpenBuyDialogTimes");
                // The open and close GA events bracket this call, so the close event is raised
                // only after ShowNoTransparencyDialog returns.
                DialogHelper.ShowNoTransparencyDialog(win, 675, "产品购买");
                CommonUrlAction.OnGACollect("BuyFunction_CN", "CloseBuyDialogTimes");
            }
            catch (Exception e)
            {
                // Any failure while building or showing the view switches to the fallback below.
                LogHelper.WriteExceptionLog("ShowCNBuy", e);
                isSuccess = false;
            }

            #region 执行失败处理

            if (!isSuccess)
            {
                try
                {
                    // Builds the GA label from the WMI OS caption; if several instances are
                    // returned the last one is kept, and "_64" or "_32" is appended from the
                    // operating system's bitness.
                    ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
                    ManagementObjectCollection moc = mc.GetInstances();
                    string OSInfo = String.Empty;
                    foreach (ManagementObject mo in moc)
                    {
                        OSInfo = mo["Caption"]?.ToString();
                    }
                    if (Environment.Is64BitOperatingSystem)
                    {
                        OSInfo += "_64";
                    }
                    else
                    {
                        OSInfo += "_32";
                    }
                    CommonUrlAction.OnGACollect("BuyFunction_CN", "OpenBuyDialogFailed", OSInfo);
                }
                catch
                {
                    // If WMI fails, the failure is still counted, just without the OS label.
                    CommonUrlAction.OnGACollect("BuyFunction_CN", "OpenBuyDialogFailed");
                }

                // Fallback: the same purchase URL is handed to the host to open in an external
                // browser.
                CommonUrlAction.OnOpenBrowser(url);
            }

            #endregion

        }

        /// <summary>
        /// 新账户系统自动登录处理
        /// </summary>
        /// <param name="email">邮箱</param>
        /// <param name="code">授权码</param>
        /// <returns></returns>
        private static bool AotoRegisterAccountSystem(string email, string code)
        {
            // Registration counts as successful only when LogonOnBuyCN returns 0.
            return LogonViewModel.LogonOnBuyCN(email, code) == 0;
        }

        /// <summary>
        /// (中国地区)打开购买界面
        /// </summary>
        /// <param name="url">购买链接</param>
        /// <param name="owner">窗体的拥有者</param>
        /// <param name="isNewAccountSystem">是否使用新的账户系统</param>
        /// <param name="webHeight">购买链接高度</param>
        public static void ShowCNBuy(string url, Window owner, bool isNewAccountSystem = false, double webHeight = 477)
        {
            // The new account system logs in with the order's email and code and has no follow-up
            // check. The old path registers through WebLog and then runs AutoCheckRegisterState
            // with the current culture and product name on the owner window.
            if (isNewAccountSystem)
            {
                ShowBrowser(url, owner, webHeight, false, AotoRegisterAccountSystem);
            }
            else
            {
                ShowBrowser(url, owner, webHeight, false,
                    WebLog.Instance().Register,
                    (window) =>
                    {
                        RegisterHelper.AutoCheckRegisterState(ResourceDictionaryHelper.CurrentCulture, ResourceDictionaryHelper.ProductInfo.ProductName, window);
                    });
            }
        }

        /// <summary>
        /// (中国地区)打开购买界面(IE浏览器)
        /// </summary>
        /// <param name="url">购买链接</param>
        /// <param name="owner">窗体的拥有者</param>
        /// <param name="isNewAccountSystem">是否使用新的账户系统</param>
        /// <param name="webHeight">购买链接高度</param>
        public static void ShowWebBrowserCNBuy(string url, Window owner, bool isNewAccountSystem = false, double webHeight = 477)
        {
            // Identical to ShowCNBuy except that isUseWebBrowser is true, which selects
            // WebBrowserView.
            if (isNewAccountSystem)
            {
                ShowBrowser(url, owner, webHeight, true, AotoRegisterAccountSystem);
            }
            else
            {
                ShowBrowser(url, owner, webHeight, true,
                    WebLog.Instance().Register,
                    (window) =>
                    {
                        RegisterHelper.AutoCheckRegisterState(ResourceDictionaryHelper.CurrentCulture, ResourceDictionaryHelper.ProductInfo.ProductName, window);
                    });
            }
        }
        #endregion

        #region 得到登录|账户信息窗体程序
        /// <summary>
        /// 显示登录|账户信息窗体
        /// </summary>
        public static void ShowRegister()
        {
            // A logged-in user gets the account window; anyone else gets the login window.
            if (IsRegisted)
            {
                ShowAccountCenterView();
            }
            else
            {
                ShowLogonView();
            }
        }

        /// <summary>
        /// 获取登录窗体
        /// </summary>
        /// <returns></returns>
        internal static void ShowLogonView()
        {
            double width = 700;
            // Without a logon banner the login window narrows from 700 to 500.
            if (ResourceDictionaryHelper.LogonBanner == null)
            {
                width = 500;
            }
            DialogHelper.ShowSingtonDialog(new LogonView(), width);
        }

        /// <summary>
        /// 得到账户信息窗体
        /// </summary>
        /// <returns></returns>
        internal static void ShowAccountCenterView()
        {
            DialogHelper.ShowSingtonDialog(new AccountView(), 700);
        }
        #endregion

        #region 第三方辅助处理接口

        /// <summary>
        /// 关闭注册登陆窗体
        /// </summary>
        public static void CloseRegisterWin()
        {
            // Any exception from Close is swallowed, so this call does not fail if the stored
            // window cannot be closed.
            try
            {
                if (CurrentRegisterWin != null)
                {
                    CurrentRegisterWin.Close();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 检查设备是否超过限制
        /// </summary>
        /// <param name="deviceids"></param>
        /// <returns>true-已经超过限制；false-未超过限制</returns>
        public static bool IsExceedDeviceLimit(string[] deviceids)
        {
            // With no logged-in user the method reports the limit as exceeded.
            if (UserInfo == null)
            {
                return true;
            }

            string[] preids = LogonViewModel.QueryDevices();

            // Only IDs not yet registered are sent on. Example: deviceids {A, B} with registered
            // {A} gives {B}. A null deviceids throws ArgumentNullException from Except.
            var outids = deviceids.Except(preids).ToArray();
            if (outids.Length == 0)
            {
                // If every ID is already registered, there is nothing new to add and the limit is
                // not reached.
                return false;
            }

            // Any nonzero code from RegisterDevices counts as over the limit;
            // ShowDeviceLimitDialog later reads ViewData.RegisterDeviceResult to pick its message.
            return LogonViewModel.RegisterDevices(outids) != 0;
        }

        /// <summary>
        /// 检查设备id是否存在已使用列表里
        /// </summary>
        /// <param name="deviceid"></param>
        /// <returns>true-存在；false-不存在</returns>
        public static bool ExistDeviceID(string deviceid)
        {
            // The registered list is queried on every call, with no login check here.
            string[] preids = LogonViewModel.QueryDevices();
            bool flag = false;
            if (preids.Contains(deviceid))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 检查多个设备是否存在已使用列表里-全部包含
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        public static bool ExistDevicesID(string[] devices)
        {
            bool flag = false;
            string[] preids = LogonViewModel.QueryDevices();
            // An empty registered list gives false.
            if (preids.Count() == 0)
            {
                return flag;
            }
            // Tests that every registered ID appears in devices, not the reverse. Example:
            // registered {A} and devices {A, B} give true; registered {A, C} and devices {A} leave
            // {C} and give false.
            var outids = preids.Except(devices).ToArray();
            if (outids.Count() == 0)
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 显示产品超出限制的对话框
        /// </summary>
        public static void ShowDeviceLimitDialog()
        {
            int resultCode = LogonViewModel.ViewData.RegisterDeviceResult;
            LogHelper.WriteLog(string.Format("ShowDeviceLimitDialog:Status={0}:{1}", (EnumResultType)resultCode, resultCode));

            // 0 is the success code, so no dialog is shown.
            if (resultCode == 0)
            {
                return;
            }

            string content = "";
            string okText = ViewHelper.GetResource("ComRg_Text_OK");
            string cancelText = "";
            // For this code the device-limit text is shown with Buy Now as OK and Change Account
            // as cancel; the other codes pass an empty cancel text.
            if (resultCode == 200017)
            {
                content = ViewHelper.GetResource("ComRg_Text_The_current_registration_has_exceeded_the_maximum_device");
                cancelText = ViewHelper.GetResource("ComRg_Text_chage_account");
                okText = ViewHelper.GetResource("ComRg_Text_Buy_Now");
            }
            else if (resultCode == 200006)
            {
                content = ViewHelper.GetResource("ComRg_Text_Network_abnormal_Please_make_sure_your_network_is_");
            }
            else
            {
                content = ViewHelper.GetResource("ComRg_Text_Your_login_has_expired_Please_log_in_again_");
            }

            MessageBoxView deviceLimit = new MessageBoxView(content, okText, cancelText);
            // The branches below read DialogResult, so they run only after this dialog call
            // returns.
            DialogHelper.ShowDialog(deviceLimit, 522);

            if (resultCode == 200017)
            {
                // DialogResult is a nullable bool; comparing with false and true lets a dialog
                // closed without a choice (null) skip both branches.
                CommonUrlAction.OnGACollect("DialogOfDeviceLimited", "CloseDialogOfDeviceLimited");
                //用户选择后续流程
                if (false == deviceLimit.DialogResult)
                {
                    CommonUrlAction.OnGACollect("DialogOfDeviceLimited", "ChangeAccountClicks");
                    ShowLogonView();
                }
                else if (true == deviceLimit.DialogResult)
                {
                    //官方的购买链接
                    CommonUrlAction.OnGACollect("DialogOfDeviceLimited", "BuyNowClicks");
                    // Buy Now hands off to the host's BuyProductAction with EnumBuyType.Logon.
                    CommonUrlAction.OnOfficalBuyProduct(EnumBuyType.Logon);
                }
            }
            else if (resultCode == 200006)
            {
                CommonUrlAction.OnGACollect("DialogOfOtherError", "CloseDialogOfOtherError");
                //用户选择后续流程
                if (true == deviceLimit.DialogResult)
                {
                    CommonUrlAction.OnGACollect("DialogOfOtherError", "OKButtonClicks");
                }
            }
            else
            {
                // For an expired login, OK reopens the login window.
                if (true == deviceLimit.DialogResult)
                {
                    ShowLogonView();
                }
            }
        }

        /// <summary>
        /// 游览器启动时 检查是否屏蔽了指定网站并返回相应的标记
        /// </summary>
        /// <returns></returns>
        public static WebPage CheckWebPageUrlOnStart()
        {
            // Delegates straight to WebLog; LogonViewModel is not involved.
            return WebLog.Instance().CheckWebPageUrlOnStart();
        }

        #endregion

        /// <summary>
        /// Because Obsolete is given true, any call is a compile error; UserInfo exposes the same
        /// data.
        /// </summary>
        [Obsolete("此方法已无效，直接使用UserInfo属性获取相应信息", true)]
        public static void GetRegisterInfo(out string email, out string code)
        {
            email = UserInfo.email;
            code = UserInfo.Password;
        }
    }
}
