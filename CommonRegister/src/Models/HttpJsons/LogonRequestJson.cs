/*
 * Shapes for the account logon and auth refresh endpoints plus the shared response envelopes. One
 * LogonRequestJson body serves both paths it names, with fields for password, SMS and third-party
 * sign-in. LogonResponseData wraps the user's details and a LogonAuthData, and LogonAuthData is
 * also the base of the product permission types, so expiry and pc/device limits are read the same
 * way everywhere. ResponseBase gives the Code and Msg pair; ResponseDataBase<T> adds typed Data
 * and ResponseData a string Data.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class LogonRequestJson
    {
        public const string LogonSITE = "/api/v1/account/dl-login";
        public const string GetAuthSITE = "/api/v1/account/refresh-auth";
        public int pid { get; set; }
        public string username { get; set; }
        public string sms_code { get; set; }
        public string password { get; set; }
        public string uuid { get; set; }
        public string[] devices { get; set; }
        public string license_id { get; set; }
        public ThirdVertifyInfo third_verify_info { get; set; }
        /// <summary>
        /// 平台,int类型 0,1,2,3分别为windows,ios,android和mac,登录验证权限接口
        /// </summary>
        public int platform { get; set; }
        public string ip { get; set; }
        public string equipment { get; set; }
    }
    public class ThirdVertifyInfo
    {
        public string code { get; set; }
        public string userId { get; set; }
        public string fullName { get; set; }
        public string identityToken { get; set; }
    }
    public class LogonResponseData
    {
        /// <summary>
        /// 授权人，即代理ID
        /// </summary>
        public string uid { get; set; }
        public ulong login_time { get; set; }
        public string access_token { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string Password { get; set; }
        public string RegisterPCID { get; set; }
        /// <summary>
        /// 权益
        /// </summary>
        /// <remarks>
        /// 账户本身的权限和账户购买的商品是分开的
        /// </remarks>
        public LogonAuthData auth { get; set; } = new LogonAuthData();
    }
    /// <summary>
    /// Account or product rights: token expiry plus pc and device counts; LogonViewData treats a
    /// total of -1 as no limit when choosing colours.
    /// </summary>
    public class LogonAuthData
    {
        /// <summary>
        /// token的过期时间
        /// </summary>
        public ulong expire_time { get; set; }
        /// <summary>
        /// 电脑数量
        /// </summary>
        public int pcs { get; set; }
        /// <summary>
        /// 已经使用的电脑数量
        /// </summary>
        public int used_pcs { get; set; }
        /// <summary>
        /// -1表示无限
        /// </summary>
        public int total_pcs { get; set; }
        /// <summary>
        /// 设备数量
        /// </summary>
        public int devices { get; set; }
        /// <summary>
        /// 已经使用的设备数量
        /// </summary>
        public int used_devices { get; set; }
        // -1表示无限
        public int total_devices { get; set; }
        public string email { get; set; }
        /// <summary>
        /// 是否已取得订单
        /// </summary>
        public bool hasValidOrder { get; set; }
        /// <summary>
        /// An expire_time of 0 counts as never expired. Otherwise the time is converted and
        /// compared with midnight at the start of its date, so the value is already true during the
        /// whole expiry date itself.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                var expireTime = expire_time;
                if (expireTime == 0) { return false; }
                var time = HelpersInternal.ConvertHelper.ConvertTime(expireTime);
                return System.DateTime.Now > time.Date;
            }
        }

        /// <summary>
        /// 过期日期
        /// </summary>
        public string ExpireDate
        {
            get
            {
                var expireTime = expire_time;
                if (expireTime == 0) { return "--"; }
                var time = HelpersInternal.ConvertHelper.ConvertTime(expireTime);
                return time.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// The exact runtime type must match, so a ProductPermission never equals a plain
        /// LogonAuthData even when the numbers agree. Only expiry and the six pc/device counts are
        /// compared, so email and hasValidOrder may differ between equal objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType()) { return false; }
            var entity = obj as LogonAuthData;
            if (entity != null)
            {
                if (expire_time == entity.expire_time &&
                pcs == entity.pcs &&
                total_pcs == entity.total_pcs &&
                used_pcs == entity.used_pcs &&
                devices == entity.devices &&
                total_devices == entity.total_devices &&
                used_devices == entity.used_devices)
                {
                    return true;
                }
                return false;
            }
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    public class OrderInfoJson
    {
        public string Email { get; set; }
        public string Code { get; set; }
    }
    /// <summary>
    /// Envelope fields of every response: a numeric Code and a message; Data comes from the
    /// subclasses below.
    /// </summary>
    public class ResponseBase
    {
        public int Code { get; set; }
        public string Msg { get; set; }
    }
    public class ResponseDataBase<T> : ResponseBase
    {
        public T Data { get; set; }
    }
    public class ResponseData : ResponseBase
    {
        public string Data { get; set; }
    }
}
