/*
 * Permissions endpoint path and one permission record. Because the record derives from
 * LogonAuthData, each permission carries its own expiry and pc/device counts, and IsExpired,
 * ExpireDate and Equals work on it as on an account's auth data. The id, brand and unit fields
 * identify what the permission belongs to, and brand_name and unit_name give their display text.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class AccoutZendeLioPermissionsJson
    {
        public const string LINKSITE = "/api/v1/permissions/";
    }
    public class ZendeLioPermissionsDataJson:LogonAuthData
    {
        /// <summary>
        /// 25
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 品牌ID
        /// </summary>
        public int brand_id { get; set; }
        /// <summary>
        /// 1
        /// </summary>
        public int unit_id { get; set; }
        /// <summary>
        /// 666666
        /// </summary>
        public string system { get; set; }
        /// <summary>
        /// 1515504022
        /// </summary>
        public ulong create_time { get; set; }
        public string brand_name { get; set; }
        public string unit_name { get; set; }
        /// <summary>
        /// 300
        /// </summary>
        public int coins { get; set; }
    }
}
