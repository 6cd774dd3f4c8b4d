/*
 * Signup flow with email verification: GetVertifyCode requests a code and keeps the returned token
 * in ViewData, and DoAction later checks the typed code against that token, then registers the
 * account. Each step returns an int result in which 0 means go on; any other value stops the flow
 * and is returned as the result. SetPostData and DoAction are virtual, so derived view models can
 * change the code request or the whole action.
 */
using System.Security.Cryptography;
using CommonRegister.Enums;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons.AccountSystem;
namespace CommonRegister.ViewModels.NewRegister
{
internal class SignupAccountViewModel : RegisterViewModelBase<AccountSysSignupViewData>
    {
        public void GetVertifyCode(string email)
        {
            // Email is validated before any request, and a non-zero check result returns without a
            // post. On success the callback stores the token that DoAction later sends.
            MultiThreadRun(EnumCommonRegisterOperateType.GetVertifyCode, () =>
            {
                var checkResult = ViewHelper.CheckEmail(email);
                if (checkResult != 0) { return checkResult; }
                var requestData = new GetEmailVertifyCodeRequestJson();
                requestData.email = email;
                requestData.pid = Helpers.ResourceDictionaryHelper.ProductInfo.ProductID;
                SetPostData(requestData);
                checkResult = HttpClientHelper.Post<GetEmailVertifyCodeData>(GetEmailVertifyCodeRequestJson.Site, requestData,
                (data) =>
                {
                    ViewData.VertifyCodeToken = data.token;
                });
                return checkResult;
            });
        }
        /// <summary>
        /// Called just before the code request is posted; the base sets is_validate to 0, and a
        /// derived class may set another value.
        /// </summary>
        protected virtual void SetPostData(GetEmailVertifyCodeRequestJson requestJson)
        {
            requestJson.is_validate = 0;
        }
        protected int CheckVertifyCode(string code, string token)
        {
            var result = ViewHelper.CheckCode(code);
            if (result != 0) { return result; }
            var requestData = new CheckEmailVertifyCodeRequestJson();
            // int.Parse runs only after ViewHelper.CheckCode returned 0; a typed "0042" is sent as
            // 42.
            requestData.code = int.Parse(code);
            requestData.token = token;
            result = HttpClientHelper.Post<string>(CheckEmailVertifyCodeRequestJson.Site, requestData, (data) => { });
            return result;
        }
        protected int Signup(string email, string password)
        {
            var requestData = new SignupAccountRequestJson();
            requestData.username = email;
            requestData.password = password;
            requestData.password_confirmation = password;
            requestData.pid = Helpers.ResourceDictionaryHelper.ProductInfo.ProductID.ToString();
            // The callback is empty because only the result code matters to DoAction.
            return HttpClientHelper.Post<SignupAccountReponseDataJson>(SignupAccountRequestJson.Site, requestData, (data) =>
            {
            });
        }
        public virtual void DoAction(string email, string code, string password)
        {
            // Order: email check, password check, code check, then signup, each stopping at the
            // first non-zero result, so no account is created unless the code was accepted. The
            // code check reads the token stored by GetVertifyCode, so a code must have been
            // requested first or the token sent is null.
            RunMultiStepMethod(() =>
            {
                ////验证账户名
                var result = ViewHelper.CheckEmail(email);
                if (result != 0) { return result; }
                result = ViewHelper.CheckPassword(password, "");
                if (result != 0) { return result; }
                var operateType = EnumCommonRegisterOperateType.CheckVertifyCode;
                result = SyncRunWithEvents(operateType, () =>
                {
                    return CheckVertifyCode(code, ViewData.VertifyCodeToken);
                });
                if (result != 0) { return result; }
                operateType = EnumCommonRegisterOperateType.Signup;
                result = SyncRunWithEvents(operateType, () =>
                {
                    return Signup(email, password);
                });
                return result;
            });
        }
    }
}
