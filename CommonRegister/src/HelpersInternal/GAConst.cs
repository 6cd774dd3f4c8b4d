/*
 * Holds category name strings used across the library.
 */
namespace CommonRegister.HelpersInternal
{
    /// <summary>
    /// Contains only public const strings and no behavior. Each value is the text of its constant's
    /// name after CATE_; for example, CATE_Login is "Login".
    /// </summary>
    internal class GAConst
    {
        public const string CATE_BuyFunction_CN = "BuyFunction_CN";
        public const string CATE_LoginDialog = "LoginDialog";

        public const string CATE_LoginCheck = "LoginCheck";
        public const string CATE_AccountCenterDialog = "AccountCenterDialog";
        public const string CATE_PageOfAccountInfo = "PageOfAccountInfo";
        public const string CATE_PageOfProductPermission = "PageOfProductPermission";
        public const string CATE_PageOfOrders = "PageOfOrders";
        public const string CATE_NewDeviceAccess = "NewDeviceAccess";
        public const string CATE_DialogOfDeviceLimited = "DialogOfDeviceLimited";
        public const string CATE_DialogOfLoginExpired = "DialogOfLoginExpired";
        public const string CATE_DialogOfOtherError = "DialogOfOtherError";
        public const string CATE_Login = "Login";
        public const string CATE_Register = "Register";
        public const string CATE_FindPassword = "FindPassword";
        public const string CATE_VIPAccountCenter = "VIPAccountCenter";
        public const string CATE_AccountCenter = "AccountCenter";
    }
}
