/*
 * Orders endpoint path, the response wrapping an orders array, and the per-order record. Numeric
 * fields arrive as sent; status uses the codes in its own note.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class AccountOrdersRequestJson
    {
        public const string LINKSITE = "/api/v1/dl-orders";
    }
    public class AccountOrdersResponseData
    {
       public  ProductOrderInfo[] orders { get; set; }
    }
    public class ProductOrderInfo
    {
        public string platform_oid { get; set; }
        public string custom_oid { get; set; }
        public float amount { get; set; }
        public string currency { get; set; }
        /// <summary>
        ///  状态: 0未支付 1已支付 2已失效 3已退款
        /// </summary>
        public int status { get; set; }
        public int create_time { get; set; }
        public string goods_name { get; set; }
        /// <summary>
        /// Joins amount and currency using the current culture's number format, e.g. amount 12.5
        /// with currency "USD" gives "12.5 (USD)".
        /// </summary>
        public string FormatAmount { get { return string.Format("{0} ({1})", amount, currency); } }
    }
}
