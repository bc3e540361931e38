/*
 * One quantity block, MinimumQuantity to MaximumQuantity, with its Price and row id.
 */
namespace Models
{
    public class ProductPrice
    {
        public int? MinimumQuantity { get; set; }
        public int? MaximumQuantity { get; set; }
        public decimal Price { get; set; }
        public int ProductPriceID { get; set; }
    }
}
