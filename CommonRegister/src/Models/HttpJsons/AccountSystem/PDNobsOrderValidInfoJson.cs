/*
 * Endpoint path and response giving two integer flags: whether the account has any order and any
 * valid one.
 */
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    public class ZendeLioValidOrderInfoJson
    {
        public const string LINKSITE = "/api/v1/order/valid/";
    }
    public class ZendeLioValidOrderDataJson
    {
        public int has_order { get; set; }
        public int has_vaild_order { get; set; }
    }
}
