/*
 * Reuses the sign-up flow to reset a password: the verification-code request is sent with
 * is_validate set to 1, and the new password is posted with the token kept from that step.
 * DoAction checks email, code and password in that order and returns the first non-zero code. Only
 * when all three pass does it post to find-password inside SyncRunWithEvents.
 */
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models.HttpJsons.AccountSystem;

namespace CommonRegister.ViewModels.NewRegister
{
    class ResetAccountPasswordViewModel : SignupAccountViewModel
    {
        protected override void SetPostData(GetEmailVertifyCodeRequestJson requestJson)
        {
            requestJson.is_validate = 1;
        }
        /// <summary>
        /// The same password is sent as both new_password and its confirmation. VertifyCodeToken
        /// must already hold the token from the verification-code step.
        /// </summary>
        protected int ChangPassword(string code, string password)
        {
            ChangePasswordRequestJson requestJson = new ChangePasswordRequestJson();
            requestJson.code = code;
            requestJson.new_password = password;
            requestJson.new_password_confirmation = password;
            requestJson.token = this.ViewData.VertifyCodeToken;
            return HttpClientHelper.Post<object>("/api/v1/account/find-password", requestJson, (data) =>
            {
            }, needAccessToken: false);
        }
        public override void DoAction(string email, string code, string password)
        {
            RunMultiStepMethod(() =>
            {

                int result = ViewHelper.CheckEmail(email);
                if (result != 0)
                {
                    return result;
                }
                result = ViewHelper.CheckCode(code);
                if (result != 0)
                {
                    return result;
                }
                result = ViewHelper.CheckPassword(password, "");
                if (result != 0)
                {
                    return result;
                }
                result = SyncRunWithEvents(EnumCommonRegisterOperateType.ChangePassword, () =>
                {
                    return this.ChangPassword(code, password);
                });

                return result;
            });
        }
    }
}
