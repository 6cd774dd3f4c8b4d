/*
 * Logs on with an email or phone plus a registration code through "/api/v1/account/dl-login". The
 * response is kept in ViewData.UserInfo, and an encrypted copy is stored under the "RegInfo"
 * registry key, tied to this PC's UUID. AutoLogon restores that copy and re-runs LogonOn in the
 * background. Old-format codes go through a one-time migration that uploads the devices recorded
 * locally; other codes must match the new format and pass a local checksum. After each successful
 * logon, the local device list, keyed by the Base64 of UserInfo.uid, is synced with the server's
 * list. RegisterDevices and GetAuth update UserInfo.auth, and FormatInfos turns UserInfo into
 * display strings.
 */
using CommonRegister.Converters;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using DllWrapper.Register;
using DllWrapper.Weblog;
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading;

namespace CommonRegister.ViewModels.NewRegister
{
    class LogonViewModel : RegisterViewModelBase<LogonViewData>, ILogonViewModel
    {
        /// <summary>
        /// Registry key for the encrypted LogonResponseData that AutoLogon restores.
        /// </summary>
        private const string REGISTERINFO = "RegInfo";
        /// <summary>
        /// Suffix of a per-code registry flag. Once it is set, an old-format code skips the
        /// migration in LogonOn.
        /// </summary>
        private const string UPLOADDEVICESINFO = "IsUploadedDevices";
        internal static LogonViewModel Instance { private set; get; } = new LogonViewModel();
        /// <summary>
        /// Registry key for the local device list, built from UserInfo.uid, so it throws if
        /// UserInfo is null.
        /// </summary>
        private string NewRegisterCodeKey
        {
            get
            {
                return ConvertHelper.ToBase64String(ViewData.UserInfo.uid);
            }
        }

        #region Properties
        /// <summary>
        /// Old format is five case-insensitive alphanumeric groups of 6, 6, 6, 6 and 8 characters
        /// joined by hyphens, 36 characters in all.
        /// </summary>
        static internal bool IsOldVertifyCode(string code)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(code, "^[A-Z0-9]{6}-[A-Z0-9]{6}-[A-Z0-9]{6}-[A-Z0-9]{6}-[A-Z0-9]{8}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// New format is five groups of 5 characters, 25 + 4 hyphens = 29 characters, which is the
        /// length QuickCheckSN requires.
        /// </summary>
        static internal bool IsNewVertifyCode(string code)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(code, "^[A-Z0-9]{5}-[A-Z0-9]{5}-[A-Z0-9]{5}-[A-Z0-9]{5}-[A-Z0-9]{5}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// A stored old-format code counts as registered even without a token; otherwise a
        /// non-blank access_token is required.
        /// </summary>
        public bool IsRegisted
        {
            get
            {
                var userInfo = ViewData.UserInfo;
                if (userInfo == null) { return false; }
                if (IsOldVertifyCode(userInfo.Password))
                {
                    return true;
                }
                if (string.IsNullOrWhiteSpace(userInfo.access_token))
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region Constructor/Destructor
        private LogonViewModel() { }
        #endregion

        #region Methods
        public void AutoLogon()
        {
            try
            {
                var userInfoStr = ConvertHelper.GetRegistryData(REGISTERINFO);
                if (string.IsNullOrEmpty(userInfoStr))
                {
                    return;
                }
                // When Decrypt returns the string unchanged, the values come from the
                // __nabaa111dbbab812e2ffa3ab7 instance instead of the stored string.
                if (ConvertHelper.Decrypt(userInfoStr) == userInfoStr)
                {
                    ViewData.UserInfo = new LogonResponseData();
                    ViewData.UserInfo.email = __nabaa111dbbab812e2ffa3ab7.Instance().GetRegEmail();
                    ViewData.UserInfo.Password = __nabaa111dbbab812e2ffa3ab7.Instance().GetRegCode();
                    ViewData.UserInfo.auth.expire_time = __nabaa111dbbab812e2ffa3ab7.Instance().GetExpiresTime();
                }
                else//this is new method
                {
                    var u = ConvertHelper.DecrypteObject<LogonResponseData>(userInfoStr);
                    if (u != null)
                    {
                        // Saved info is bound to the PC that logged on; on a different machine
                        // UUID the entry is deleted and treated as absent.
                        if (u.RegisterPCID != ConvertHelper.GetComputerUUID())
                        {
                            ConvertHelper.DeleteRegistryData(new System.Collections.Generic.List<string>() { REGISTERINFO });
                            u = null;
                        }
                    }
                    ViewData.UserInfo = u;
                }
                // Display fields are filled from cached data before the background logon, so the
                // UI shows something while the server call runs.
                FormatInfos();
                if (ViewData.UserInfo != null)
                {
                    var regEmail = ViewData.UserInfo.email;
                    var regCode = ViewData.UserInfo.Password;
                    CommonUrlAction.OnGACollect("LoginCheck", "NumOfRequestServer", "NumOfAutoLogin");
                    // Re-validates the stored code off the calling thread and raises LogonFailed
                    // on any non-zero result.
                    MultiThreadRun(EnumCommonRegisterOperateType.LogOnBackground, () =>
                    {
                        var logonResult = LogonOn(regEmail, regCode);
                        if (logonResult != 0)
                        {
                            CommonUrlAction.OnRegisterStateChanged(RegisterResult.LogonFailed);
                        }
                        return logonResult;
                    }, null);
                }
            }
            catch (Exception)
            {
                ViewData.UserInfo = null;
            }
        }

        /// <summary>
        /// Interactive logon: on 0 it opens the success web URL and raises Success; otherwise it
        /// raises LogonFailed and returns the code.
        /// </summary>
        public void LogonOnByEmail(string email, string code)
        {
            RunSingleStepMethod(EnumCommonRegisterOperateType.LogOn, () =>
            {
                var logonResult = LogonOn(email, code);
                if (logonResult == 0)
                {
                    CommonUrlAction.OnRegisterSuccessNaviWebUrl();
                    CommonUrlAction.OnRegisterStateChanged(RegisterResult.Success);
                    return logonResult;
                }
                CommonUrlAction.OnRegisterStateChanged(RegisterResult.LogonFailed);
                return logonResult;
            });
        }

        //The login serial number check is different from the registration serial number check,
        //and the login serial number check is simple
        private bool QuickCheckSN(string code)
        {
            // Local checksum for new-format codes. After upper-casing, the ASCII codes of the
            // first 28 characters, hyphens excluded, are summed into a byte, which wraps modulo
            // 256. The last character must be 'A' + sum % 26. For example, a raw total of 300
            // wraps to 44, 44 % 26 = 18, so the check character must be 'S'. Null, blank or length
            // other than 29 fails at once.
            if (string.IsNullOrWhiteSpace(code) || code.Length != 29)
            {
                return false;
            }
            try
            {
                code = code.ToUpper();
                byte sum = 0;
                for (int i = 0; i < 28; i++)
                {
                    if (code[i] != '-')
                    {
                        sum += (byte)code[i];
                    }
                }
                char checkChar = (char)(65 + sum % 26);
                return code[28] == checkChar;
            }
            catch
            {
                return false;
            }
        }
        internal int LogonOn(string email, string code)
        {
            LogonRequestJson postjson = new LogonRequestJson();
            int result = ViewHelper.CheckEmail(email);
            if (result != 0)
            {
                return result;
            }

            // The migration flag key is per code: Base64 of the code as typed plus the suffix.
            var oldcodeVerify = IsOldVertifyCode(code);
            var uidBase64 = ConvertHelper.ToBase64String(code);
            string uploadedRegKey = uidBase64 + "_" + UPLOADDEVICESINFO;
            bool isFirstAccessServer = false;
            //OLD CODE,GET INFO FROM DLL
            if (oldcodeVerify)
            {
                // First logon with an old code: RegisterForNewModel must succeed, then the licence
                // key and the locally recorded devices are added to the request. An old code whose
                // flag is already set skips all of this and is sent without licence or devices.
                if (string.IsNullOrWhiteSpace(ConvertHelper.GetRegistryData(uploadedRegKey)))
                {
                    var isOkay = __nabaa111dbbab812e2ffa3ab7.Instance().RegisterForNewModel(email, code);
                    if (!isOkay)
                    {
                        return (int)EnumResultType.Register_ArgsError;
                    }
                    else
                    {
                        var licenceInfo = __nabaa111dbbab812e2ffa3ab7.Instance().GetLicenceInfo();
                        postjson.license_id = licenceInfo.Key;
                        //get regedit devies
                        postjson.devices = ConvertHelper.GetRegistryDevices(uidBase64, false);
                        isFirstAccessServer = true;
                    }
                }
            }
            else
            {
                // Wrong format and bad checksum both wait one second before returning, without
                // contacting the server.
                if (!IsNewVertifyCode(code) && !LogonViewModel.IsOldVertifyCode(code))
                {
                    Thread.Sleep(1000);
                    return 200007;
                }
                if (!QuickCheckSN(code))
                {
                    Thread.Sleep(1000);
                    return (int)EnumResultType.Register_ArgsError;
                }
            }
            var pcid = ConvertHelper.GetComputerUUID();
            postjson.username = email;
            // The server receives the code upper-cased, while responseData.Password keeps it as
            // typed.
            postjson.password = code.ToUpper();
            postjson.pid = ResourceDictionaryHelper.ProductInfo.ProductID;
            postjson.uuid = pcid;
            postjson.equipment = GetSystemInfo();
            Stopwatch watch = new Stopwatch();
            watch.Start();
            // The callback records the PC UUID that AutoLogon later compares, and fills email from
            // the input when the server returned none. For an old code it sets the migration flag,
            // stores the uploaded devices and deletes the legacy keys. It then saves to the
            // registry and syncs devices.
            result = HttpClientHelper.Post<LogonResponseData>("/api/v1/account/dl-login", postjson, (responseData) =>
            {
                //save logon info
                responseData.Password = code;
                responseData.RegisterPCID = pcid;
                if (string.IsNullOrWhiteSpace(responseData.email))//if phone number
                {
                    responseData.email = email;
                }
                ViewData.UserInfo = responseData;
                if (oldcodeVerify)//if logon sucess by ols code and first invoke,delete old regist info and chage the flag
                {
                    ConvertHelper.SetRegistryData(uploadedRegKey, "1");
                    SaveDevices(postjson.devices);
                    CleanOldRegisterInfo();
                }
                UpdateRegisterInfo();
                SyncDevicesInfoRemoteAndLocal();
            });
            watch.Stop();
            CommonUrlAction.OnGACollect("LoginCheck", "TimeOfLoginCheckOnServer", watch.Elapsed.TotalMilliseconds.ToString());
            LogHelper.WriteLog($"LogOn Result:{result},Result Type={(EnumResultType)result}");
            // Device-upload analytics: UploadSuccess or UploadFailed only when this call sent the
            // migration data, NotUpload otherwise.
            if (isFirstAccessServer)
            {
                if (result == 0)
                {
                    CommonUrlAction.OnGACollect("LoginCheck", "DeviceListUpload", "UploadSuccess");
                }
                else
                {
                    CommonUrlAction.OnGACollect("LoginCheck", "DeviceListUpload", "UploadFailed");
                }
            }
            else
            {
                CommonUrlAction.OnGACollect("LoginCheck", "DeviceListUpload", "NotUpload");
            }
            // On a permission-kind mismatch, memory and the registry are both cleared. On a
            // network error with cached info for the same email, the result becomes 0 if the
            // cached auth is not expired, or AuthExpired with UserInfo cleared. Any other failure
            // clears only the in-memory UserInfo and keeps the registry copy.
            if (result == (int)EnumResultType.WriteLogPermissionKindNotMatched)
            {
                ViewData.UserInfo = null;
                ConvertHelper.DeleteRegistryData(new System.Collections.Generic.List<string>() { REGISTERINFO });
            }
            else if (result == (int)EnumResultType.NetworkError && ViewData.UserInfo != null && ViewData.UserInfo.email == email)
            {
                if (ViewData.UserInfo.auth.IsExpired)
                {
                    LogHelper.WriteLog($"LogOn Network Error ,and user info is expired.");
                    result = (int)EnumResultType.AuthExpired;
                }
                else
                {
                    LogHelper.WriteLog($"LogOn Network Error ,but user info is not expired.");
                    result = 0;
                }
                if (result != 0)
                {
                    ViewData.UserInfo = null;
                }
            }
            else if (result != 0)
            {
                ViewData.UserInfo = null;
            }
            return result;
        }

        /// <summary>
        /// LogonOn runs synchronously on the caller's thread; its finished result is then passed
        /// through RunSingleStepMethod as a LogOn step, and the same value is returned.
        /// </summary>
        internal int LogonOnBuyCN(string email, string code)
        {
            var result = LogonOn(email, code);
            RunSingleStepMethod(EnumCommonRegisterOperateType.LogOn, () =>
            {

                return result;
            });
            return result;
        }

        /// <summary>
        /// Null or empty input is a no-op; each code is added under NewRegisterCodeKey, so UserInfo
        /// must be set.
        /// </summary>
        private void SaveDevices(string[] devices)
        {
            if (devices == null || devices.Length == 0)
            {
                return;
            }
            foreach (var regCode in devices)
            {
                ConvertHelper.AddRegisteryDevice(NewRegisterCodeKey, regCode);
            }
        }

        /// <summary>
        /// IsGettingAuth is checked here but set inside the background task. A null response clears
        /// UserInfo; a changed auth replaces the old one and refreshes the display strings, without
        /// writing to the registry.
        /// </summary>
        public void GetAuth(string token)
        {
            if (ViewData.IsGettingAuth)
            {
                return;
            }
            MultiThreadRun(EnumCommonRegisterOperateType.GetAuth, () =>
            {
                ViewData.IsGettingAuth = true;
                var result = GetInfo<LogonResponseData>(token, "/api/v1/account/refresh-auth", httpResponseHandler: (responsejson) =>
                {
                    if (responsejson != null)
                    {
                        if (!ViewData.UserInfo.auth.Equals(responsejson.auth))
                        {
                            ViewData.UserInfo.auth = responsejson.auth;
                            FormatInfos();
                        }
                    }
                    else
                    {
                        ViewData.UserInfo = null;
                    }
                });
                ViewData.IsGettingAuth = false;
                return result;
            });
        }


        /// <summary>
        /// Refreshes the display strings, then encrypts the whole UserInfo into the registry; a
        /// failure is only logged.
        /// </summary>
        private void UpdateRegisterInfo()
        {
            try
            {
                FormatInfos();
                var je = ConvertHelper.EncryptObject(ViewData.UserInfo);
                ConvertHelper.SetRegistryData(REGISTERINFO, je);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog($"UpdateRegisterInfo Failed.", ex);
            }
        }

        /// <summary>
        /// Account shows the first three characters of the email's local part, falling back to the
        /// phone number: "alice@host" gives "ali", and "jo" stays "jo". A total of -1 for devices
        /// or PCs means unlimited. An exception is logged and leaves any fields already assigned in
        /// this call.
        /// </summary>
        public void FormatInfos()
        {
            var userInfo = ViewData.UserInfo;
            if (userInfo != null)
            {
                try
                {
                    var regEmail = userInfo.email;
                    if (string.IsNullOrWhiteSpace(regEmail))
                    {
                        regEmail = userInfo.phone;
                    }
                    regEmail = regEmail.Split('@')[0];
                    ViewData.Account = regEmail.Length >= 3 ? regEmail.Substring(0, 3) : regEmail;
                    var auth = userInfo.auth;
                    if (auth.total_devices == -1)
                    {
                        ViewData.UsedDeviceInfo = ViewHelper.GetResource("ComRg_Text_Unlimited_Device_s_");
                    }
                    else
                    {
                        ViewData.UsedDeviceInfo = string.Format(ViewHelper.GetResource("ComRg_Text__0_Device_s_Total_1_Device_s_"), auth.used_devices, auth.total_devices);
                    }
                    if (auth.total_pcs == -1)
                    {
                        ViewData.UsedPCInfo = ViewHelper.GetResource("ComRg_Text_Unlimited_Computer_s_");
                    }
                    else
                    {
                        ViewData.UsedPCInfo = string.Format(ViewHelper.GetResource("ComRg_Text__0_Computer_s_Total_1_Computer_s_"), auth.used_pcs, auth.total_pcs);
                    }
                    ViewData.ExpireTime = new ExpiredTimeConverter().Convert(auth.expire_time, null, null, null).ToString();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("FormatInfos", ex);
                }
            }
        }

        /// <summary>
        /// An empty array returns 0 without a request. On success the returned auth is saved and
        /// the devices are added locally. Network errors and the device limit keep the logon, while
        /// any other failure clears UserInfo. The code is also kept in RegisterDeviceResult.
        /// </summary>
        internal int RegisterDevices(string[] deviceids)
        {
            if (deviceids.Length == 0)
            {
                return 0;
            }
            var accesstoken = ViewData.UserInfo.access_token;
            DeviceRegisterRequestJson postjson = new DeviceRegisterRequestJson();
            postjson.devices = deviceids;
            var httpHeaders = new System.Collections.Generic.Dictionary<string, string>();
            httpHeaders.Add("Accept", "application/json");
            httpHeaders.Add("Authorization", "Bearer " + accesstoken);
            CommonUrlAction.OnGACollect("NewDeviceAccess", "RequestServer", "");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            var result = HttpClientHelper.Post<DeviceRegisterResponseData>("/api/v1/device/register", postjson, (responseData) =>
            {
                ViewData.UserInfo.auth = responseData.auth;
                UpdateRegisterInfo();
            }, headers: httpHeaders, needAccessToken: false);
            watch.Stop();
            CommonUrlAction.OnGACollect("NewDeviceAccess", "ServerCheckDuration", watch.Elapsed.TotalMilliseconds.ToString());
            if (result == 0)
            {
                CommonUrlAction.OnGACollect("NewDeviceAccess", "ResultOfServerCheck", "ServerAccess");
                SaveDevices(deviceids);
            }
            else
            {
                CommonUrlAction.OnGACollect("NewDeviceAccess", "ResultOfServerCheck", "ServerFailed");
                if (result == (int)EnumResultType.NetworkError)
                {
                    CommonUrlAction.OnGACollect("NewDeviceAccess", "DeviceCheckAbnormal", "NetworkError");
                }
                else if (result == (int)EnumResultType.DeviceRegister_NoMoreDevices)
                {
                    CommonUrlAction.OnGACollect("NewDeviceAccess", "DeviceCheckAbnormal", "LimitExceedDevices");
                }
                else
                {
                    ViewData.UserInfo = null;
                    CommonUrlAction.OnGACollect("NewDeviceAccess", "DeviceCheckAbnormal", "StatusOfLoginExpired");
                }
            }
            ViewData.RegisterDeviceResult = result;
            return result;
        }

        /// <summary>
        /// Reads only the local registry list; no server request is made.
        /// </summary>
        internal string[] QueryDevices()
        {
            var devices = ConvertHelper.GetRegistryDevices(NewRegisterCodeKey, true);
            return devices;
        }

        /// <summary>
        /// Returns an empty array unless the callback runs; the request's result code is not
        /// checked.
        /// </summary>
        private string[] QueryDevicesFromService()
        {
            var accesstoken = ViewData.UserInfo.access_token;
            string[] devices = new string[0];
            DeviceQueryRequestJson postjson = new DeviceQueryRequestJson();
            var httpHeaders = new System.Collections.Generic.Dictionary<string, string>();
            httpHeaders.Add("Accept", "application/json");
            httpHeaders.Add("Authorization", "Bearer " + accesstoken);
            Stopwatch watch = new Stopwatch();
            watch.Start();
            var result = HttpClientHelper.Get<DeviceQueryRequestData>("/api/v1/device/records", postjson, (responseData) =>
            {
                devices = responseData.devices;
            }, headers: httpHeaders, needAccessToken: false);
            watch.Stop();
            return devices;
        }

        private bool SyncDevicesInfoRemoteAndLocal()
        {
            //Get the list of devices that the server has bound:ServerDevicesList
            //Local list of devices that have been bound locally:LocalDevicesList
            //1.Get the difference table for these two lists to get the local lackingDevicesList that needs to be added
            //2.Get the difference table for these two lists to get the local redundantDevicesList that needs to be removed
            var serverDevicesList = QueryDevicesFromService();
            // Example: server {A, B} and local {B, C} gives lacking {A}, which is added, and
            // redundant {C}, which is removed. An empty server list removes every local entry.
            var localDevicesList = ConvertHelper.GetRegistryDevices(NewRegisterCodeKey, true);
            var lackingDevicesList = serverDevicesList.Except(localDevicesList).ToArray();
            var redundantDevicesList = localDevicesList.Except(serverDevicesList).ToArray();

            if (lackingDevicesList.Count() > 0)
            {
                SaveDevices(lackingDevicesList);
            }
            foreach (var redundantDevice in redundantDevicesList)
            {
                ConvertHelper.RemoveRegistryDevices(NewRegisterCodeKey, redundantDevice);
            }
            return true;
        }
        /// <summary>
        /// Removes the legacy registry values after an old-code migration.
        /// </summary>
        private void CleanOldRegisterInfo()
        {
            ConvertHelper.DeleteRegistryData(new System.Collections.Generic.List<string>() { "PCs", "Expires" });
        }

        /// <summary>
        /// Builds "caption X64|X86 Vversion" from WMI's Win32_OperatingSystem. Any exception yields
        /// the plain string "Windows".
        /// </summary>
        private string GetSystemInfo()
        {
            string systemInfo = string.Empty;
            try
            {
                object name = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get().Cast<ManagementObject>().Select(x =>
                {
                    return x.GetPropertyValue("Caption");
                }).FirstOrDefault();
                object vrsion = new ManagementObjectSearcher("SELECT Version FROM Win32_OperatingSystem").Get().Cast<ManagementObject>().Select(x =>
                {
                    return x.GetPropertyValue("Version");
                }).FirstOrDefault();
                string x64 = Environment.Is64BitOperatingSystem ? "X64" : "X86";
                systemInfo = string.Format("{0} {1} V{2}", name, x64, vrsion);
            }
            catch
            {
                systemInfo = "Windows";
            }
            return systemInfo;
        }
        #endregion
    }
}
