/*
 * Body for the permission-check endpoint, holding a product id, an equipment string and an
 * optional machine code.
 */
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    public class CheckPermissionJson
    {
        public const string CheckSite = "/api/v1/check/permission";
        /// <summary>
        /// 存在该机器码就传入该机器码
        /// </summary>
        public string uuid { get; set; }
        public int pid { get; set; }
        public string equipment { get; set; }
    }
}
