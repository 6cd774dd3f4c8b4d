/*
 * Request for an emailed verification code and its response token. SignupAccountViewModel fills
 * pid and email and sets is_validate through an overridable hook.
 */
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    public class GetEmailVertifyCodeRequestJson
    {
        public const string Site = "/api/v1/account/email";
        public int pid { get; set; }
        public string email { get; set; }
        public int is_validate { get; set; }
    }

    public class GetEmailVertifyCodeData
    {
        public string token { get; set; }
    }
}
