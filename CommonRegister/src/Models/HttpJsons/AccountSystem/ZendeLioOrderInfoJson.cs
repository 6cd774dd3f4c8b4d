/*
 * Orders endpoint path and the order record, whose goods field holds the bought item's details.
 * Status uses the codes in its own note.
 */
namespace CommonRegister.Models.HttpJsons.AccountSystem
{
    public class ZendeLioOrderInfoJson
    {
        public const string LINKSITE = "/api/v1/orders/";
    }
    public class ZendeLioOrderDataJson
    {
        public int id { get; set; }
        public string order_no { get; set; }
        /// <summary>
        /// 状态: 0未支付 1已支付 2已失效 3已退款
        /// </summary>
        public int status { get; set; }
        public ulong create_time { get; set; }
        public string currency { get; set; }
        /// <summary>
        /// The goods repeat a price and currency, the price as a string, separately from
        /// order_price, order_conis and currency on the order itself.
        /// </summary>
        public goodsDataJson goods { get; set; }
        public double order_price { get; set; }
        public int order_conis { get; set; }
    }

    public class goodsDataJson
    {
        public string name { get; set; }
        public string license_name { get; set; }
        public string amount { get; set; }
        public string currency { get; set; }
        public int coins { get; set; }
    }
}
