/*
 * Body for the email-check endpoint: the numeric code the user typed plus the token received when
 * that code was requested.
 */
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    public class CheckEmailVertifyCodeRequestJson
    {
        public const string Site = "/api/v1/account/email-check";
        /// <summary>
        /// 验证码
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 获取验证码时返回的水印
        /// </summary>
        public string token { get; set; }
    }
}
