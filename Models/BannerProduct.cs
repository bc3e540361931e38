/*
 * Product ID and name pair held in BannerDataMaster.BannerProducts.
 */
namespace Models
{
    public class BannerProduct
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
    }
}
