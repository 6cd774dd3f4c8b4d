/*
 * Products endpoint path and its response; each ProductPermission also derives from LogonAuthData,
 * so it has expiry and pc/device limits besides its product id and name.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class AccountPermissionsRequestJson
    {
        public const string LINKSITE = "/api/v1/dl-products";
    }
    public class AccountPermissionsResponseData
    {
        public ProductPermission[] products { get; set; }
    }
    public class ProductPermission : LogonAuthData
    {
        public int pid { get; set; }
        public string product_name { get; set; }
        public string system { get; set; }
        public int unit_id { get; set; }
    }
}
