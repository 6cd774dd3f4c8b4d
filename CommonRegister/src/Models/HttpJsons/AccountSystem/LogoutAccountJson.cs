/*
 * Holds only the logout endpoint path; the request has no fields of its own.
 */
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    /// <summary>
    /// 退出接口，注销授权接口
    /// </summary>
    public class LogoutAccountJson
    {
        public const string LogoutSite = "/api/v1/account/logout";
    }
}
