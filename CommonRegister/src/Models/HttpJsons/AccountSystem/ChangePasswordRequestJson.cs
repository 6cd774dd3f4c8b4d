/*
 * Body for the find-password endpoint: a token, a verification code and the new password given
 * twice.
 */
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    public class ChangePasswordRequestJson
    {
        public const string Site = "/api/v1/account/find-password";
        public string token { get; set; }
        public string code { get; set; }
        public string new_password { get; set; }
        public string new_password_confirmation { get; set; }
    }
}
