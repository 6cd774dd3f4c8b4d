/*
 * Signs in to an account system with email and password through an OAuth password grant, then
 * checks the machine's permission before the logon counts as complete. AutoLogon reads saved
 * credentials from the registry and goes through Logon, which runs LogonByPassword as a single
 * step and clears stored data on most failures. ViewData.UserInfo is the shared state: the token
 * response fills it, and CheckPCNumbs, LogOut and AddTime read its access_token for their Bearer
 * headers. When the server reports maintenance, the user info cached under "PDNobsLogonInfo" is
 * used for an offline logon.
 */
using CommonRegister.Converters;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons.AccountSystem;
using DllWrapper.Weblog;
using System;
using System.Collections.Generic;

namespace CommonRegister.ViewModels.NewRegister
{
    class LogonAccountViewModel : RegisterViewModelBase<AccoutSysLogonViewData>, ILogonViewModel
    {
        /// <summary>
        /// Registry key for the saved email and password. LogonByPassword writes it only after both
        /// the token request and the permission check succeed, and AutoLogon replays it.
        /// </summary>
        private const string REGISTERINFO = "NewRegInfo";

        /// <summary>
        /// Shared instance; the private constructor means every caller works on the same ViewData.
        /// </summary>
        public static LogonAccountViewModel Instance = new LogonAccountViewModel();
        private LogonAccountViewModel() { }

        #region Properties

        /// <summary>
        /// True whenever UserInfo is non-null, whether it came from a fresh token response or from
        /// the offline cache; the token itself is not inspected.
        /// </summary>
        public bool IsRegisted
        {
            get
            {
                if (ViewData.UserInfo == null)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region Methods


        /// <summary>
        /// Does nothing when no credentials are saved. An exception reaching this catch deletes all
        /// three registry entries and clears UserInfo, so a broken entry is not retried on the next
        /// start.
        /// </summary>
        public void AutoLogon()
        {
            try
            {
                var autoRegistry = ConvertHelper.GetRegisterInfo<AccountRegeditViewData>(REGISTERINFO);
                if (autoRegistry == null) { return; }
                var email = autoRegistry.Email;
                var password = autoRegistry.Passcode;
                Logon(email, password);
            }
            catch (Exception)
            {
                ConvertHelper.DeleteRegistryData(new List<string>() { REGISTERINFO, "PDNobsLogonInfo", "pdnobsPermissionKey" });
                ViewData.UserInfo = null;
            }
        }

        /// <summary>
        /// new cn account  login
        /// </summary>
        internal int LogonByPassword(string email, string password)
        {
            // Returns 0 on success; a non-zero code from validation or from either HTTP call goes
            // back unchanged to Logon.
            int result = 0;
            try
            {
                // Email and then password are checked locally first, so invalid input returns
                // before any network request.
                result = ViewHelper.CheckEmail(email);
                if (result != 0)
                {
                    return result;
                }
                result = ViewHelper.CheckPassword(password, "");
                if (result != 0)
                {
                    return result;
                }
                LogonAccountRequestJson postjsondata = new LogonAccountRequestJson();
                CheckPermissionJson checkPermissionJson = new CheckPermissionJson();
                postjsondata.grant_type = GrantType.password.ToString();
                postjsondata.username = email;
                postjsondata.password = password;
                // The same machine UUID goes into the token request and the permission check, so
                // both requests identify one PC.
                var curPcId = ConvertHelper.GetComputerUUID();
                postjsondata.equipment = curPcId;
                postjsondata.client_id = ResourceDictionaryHelper.ClientID;
                postjsondata.client_secret = ResourceDictionaryHelper.ClientSercret;
                postjsondata.pid = ResourceDictionaryHelper.ProductInfo.ProductID.ToString();
                // The callback stores the credentials and the token response in ViewData; the
                // permission check below reads the access_token from that stored response.
                result = HttpClientHelper.Post<LogonAccountResponseData>("/api/v1/oauth/token", postjsondata, (responseData) =>
                {
                    this.ViewData.UserName = email;
                    this.ViewData.Password = password;
                    this.ViewData.UserInfo = responseData;
                }, needAccessToken: false);
                //server maintenance,offline login
                if ((int)ResultType.SErverMaintenance == result)
                {
                    // Falls back to the user info saved after the last full success. If nothing is
                    // cached the maintenance code is returned; otherwise the logon succeeds with
                    // no permission check, Password is not set, and the saved credentials are not
                    // rewritten.
                    var userInfo = ConvertHelper.GetRegisterInfo<LogonAccountResponseData>("PDNobsLogonInfo");
                    if (userInfo == null)
                    {
                        return (int)ResultType.SErverMaintenance;
                    }
                    this.ViewData.UserName = email;
                    this.ViewData.UserInfo = userInfo;
                    CommonUrlAction.OnLogonSucess();
                    return 0;
                }
                //login check version pc numbs permisson
                if (result == 0)
                {
                    // Runs only after the token request returned 0, because it needs the Bearer
                    // token from UserInfo.
                    checkPermissionJson.equipment = curPcId;
                    checkPermissionJson.uuid = curPcId;
                    checkPermissionJson.pid = ResourceDictionaryHelper.ProductInfo.ProductID;
                    var accesstoken = ViewData.UserInfo.access_token;
                    var headers = new Dictionary<string, string>();
                    headers.Add("Authorization", "Bearer " + accesstoken);
                    result = HttpClientHelper.Post<object>("/api/v1/check/permission", checkPermissionJson, (data) =>
                    {

                    }, headers, false);
                    // Both caches are written only here, so AutoLogon never replays credentials
                    // that failed the permission check.
                    if (result == 0)
                    {
                        CommonUrlAction.OnLogonSucess();
                        AccountRegeditViewData autoLogon = new AccountRegeditViewData { Email = email, Passcode = password };
                        //reset new register
                        ConvertHelper.UpdateRegisterInfo(this.ViewData.UserInfo, "PDNobsLogonInfo");
                        ConvertHelper.UpdateRegisterInfo(autoLogon, REGISTERINFO);
                    }
                }

            }
            catch (Exception ex)
            {
                // The method then returns the last value assigned to result before the exception.
                LogHelper.WriteErrorLog($"{GetType().Name} - LogonByPassword Error, Error Info: {ex}");
            }

            return result;
        }
        #region check pc sucess

        /// <summary>
        /// Reports the permission check through OnCheckPCNumbers: 1 for PermissionNoMorePCs, 0 for
        /// success or server maintenance, 2 for any other code. Nothing is reported when UserInfo
        /// is null or an exception is thrown.
        /// </summary>
        internal void CheckPCNumbs()
        {
            int checkResult = 0;
            try
            {
                CheckPermissionJson checkJson = new CheckPermissionJson();
                var curPcId = ConvertHelper.GetComputerUUID();
                checkJson.equipment = curPcId;
                checkJson.uuid = curPcId;
                checkJson.pid = ResourceDictionaryHelper.ProductInfo.ProductID;
                var obj = ViewData.UserInfo;
                if (obj == null)
                {
                    return;
                }
                var accesstoken = obj.access_token;
                var headers = new Dictionary<string, string>();
                headers.Add("Authorization", "Bearer " + accesstoken);
                checkResult = HttpClientHelper.Post<object>("/api/v1/check/permission", checkJson, (data) =>
                {

                }, headers, needAccessToken: false);
                if (checkResult == (int)EnumResultType.PermissionNoMorePCs)
                {
                    CommonUrlAction.OnCheckPCNumbers(1);
                    return;
                }
                if (checkResult == 0 || checkResult == (int)ResultType.SErverMaintenance)
                {
                    CommonUrlAction.OnCheckPCNumbers(0);
                }
                else
                {
                    CommonUrlAction.OnCheckPCNumbers(2);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog($"{GetType().Name} - CheckPCNumbs Error, Error Info: {ex}");
            }
        }
        #endregion

        /// <summary>
        /// Runs LogonByPassword as a single LogOn step. PermissionNoMorePCs shows the result view
        /// on the UI thread and keeps the stored data. Any other non-zero code deletes the registry
        /// entries and clears the in-memory credentials.
        /// </summary>
        internal void Logon(string email, string password)
        {
            RunSingleStepMethod(EnumCommonRegisterOperateType.LogOn, () =>
            {
                var logonResult = LogonByPassword(email, password);
                if (logonResult == (int)EnumResultType.PermissionNoMorePCs)
                {
                    ViewHelper.UIThreadBeginInvoke(() =>
                    {
                        RegisterWithoutWrapperHelper.ShowLogonResultView(false);
                    });
                }
                else if (logonResult != 0)
                {
                    ConvertHelper.DeleteRegistryData(new List<string>() { REGISTERINFO, "PDNobsLogonInfo", "pdnobsPermissionKey" });
                    ViewData.UserInfo = null;
                    ViewData.Password = null;
                }
                return logonResult;
            });
        }

        /// <summary>
        /// Captures the token before UserInfo is cleared, because the server logout request below
        /// still needs it. OnLogonOutFunc can cancel the logout by returning false; if it throws,
        /// the logout continues. Local state is cleared and the done action fires before the server
        /// call runs.
        /// </summary>
        internal bool LogOut()
        {
            var accesstoken = this.ViewData.UserInfo.access_token;
            try
            {
                var isExcuteNextMethonds = CommonUrlAction.OnLogonOutFunc();
                if (!isExcuteNextMethonds)
                {
                    return false;
                }
            }
            catch
            {

            }

            ViewData.Password = null;
            ViewData.UserInfo = null;
            CommonUrlAction.OnLogonOutDoneAction();

            RunSingleStepMethod(EnumCommonRegisterOperateType.LogOut, () =>
            {
                ConvertHelper.DeleteRegistryData(new List<string>() { REGISTERINFO, "PDNobsLogonInfo", "pdnobsPermissionKey" });
                //logout cns,server no need to handle return
                return GetInfo<string>(accesstoken, "/api/v1/account/logout");
            });
            
            return true;
        }
        #region give time, alter pcnumbers

        /// <summary>
        /// Posts a number of extra days for the current product. The Post result is ignored, and
        /// UserInfo must be non-null because its access_token is read.
        /// </summary>
        internal void AddTime(int days)
        {
            AddTimeJson addTimeJson = new AddTimeJson();
            addTimeJson.pid = ResourceDictionaryHelper.ProductInfo.ProductID;
            addTimeJson.days = days;
            var accesstoken = ViewData.UserInfo.access_token;
            var headers = new Dictionary<string, string>();
            headers.Add("Authorization", "Bearer " + accesstoken);
            HttpClientHelper.Post<object>("/api/v1/permissions/gift-expire-time", addTimeJson, (data) =>
            {

            }, headers, false);
        }
        #endregion
        #endregion
    }
}
