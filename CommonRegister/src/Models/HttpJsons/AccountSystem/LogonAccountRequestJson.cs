/*
 * Request and response shapes for the token endpoint, plus a body for the gift-expiry endpoint.
 * The request has fields for both grant types named in its note, so a caller fills only those its
 * grant needs and leaves the rest null. The response carries the tokens and an integer expires_in.
 */
using System;
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    public class LogonAccountRequestJson
    {
        public const string LogonSite = "/api/v1/oauth/token";
        /// <summary>
        /// password 或者 authorization_code
        /// </summary>
        public string grant_type { get; set; }
        public string client_id { get; set; }
        public string client_secret { get; set; }
        public string equipment { get; set; }
        public string pid { get; set; }
        public string redirect_uri { get; set; }
        public string ip { get; set; }

        public string refresh_token { get; set; }
        public string scope { get; set; }
        public string code { get; set; }
        public string password { get; set; }
        public string username { get; set; }
        public string state { get; set; }
    }
    public class LogonAccountResponseData
    {
        public string token_type { get; set; }
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public int expires_in { get; set; }
        public DateTime ExpiredTime
        {
            get
            {
                // Math.Abs turns a negative expires_in positive before the unsigned conversion,
                // e.g. -3600 becomes 3600; int.MinValue makes Math.Abs throw OverflowException.
                return CommonRegister.HelpersInternal.ConvertHelper.ConvertTime(Convert.ToUInt64(Math.Abs(expires_in)));
            }
        }
    }

    /// <summary>
    /// Body for the gift-expiry endpoint: how many days to add and for which product id.
    /// </summary>
    public class AddTimeJson
    {
        public const string AddTimeSite = "/api/v1/permissions/gift-expire-time";
/// <summary>
///天数
/// </summary>
        public int days { get; set; }
        public int pid { get; set; }
    }
}
