/*
 * Plain product identity holder: brand, product, and a numeric id and name.
 */
namespace CommonRegister.Models
{
    public class ProductInfo
    {
        public string Brand { get; set; }
        public string Product { get; set; }
        public int ProductID { get; set; }
        public string ProductName { get; set; }
    }
}
