/*
 * Signup request and response shapes. SignupAccountViewModel puts the email in username, sends the
 * password twice and sends pid as text; the response returns the new user's id, name, brand and
 * creation time.
 */
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    public class SignupAccountRequestJson
    {
        public const string Site = "/api/v1/account/register";
        public string pid { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string password_confirmation { get; set; }
    }
    public class SignupAccountReponseDataJson
    {
        /// <summary>
        /// 用户id
        /// </summary>
        public int uid { get; set; }
        public string username { get; set; }
        public int brand_id { get; set; }
        public int create_time { get; set; }
    }
}
