/*
 * Holds one product as the campaign product list returns it. It covers identity and display texts,
 * own and stock-parent stock, incoming stock, production-line ordering figures, new and discount
 * flags, and lists of colors, downloads, future stock and price blocks. The tests expect these
 * block prices to include VAT.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class ProductPreview
    {
        public int ProductID { get; set; }
        public string ProductIdManual { get; set; }
        public string Name { get; set; }
        public string ImageURL { get; set; }
        public string ProductCardLabel { get; set; }
        public string ProductUnitName { get; set; }
        public string CurrencyCode { get; set; }
        public int? SupplierQualityLevel { get; set; }
        public int? ParentProductID { get; set; }
        public int? StockParentProductID { get; set; }
        public DateTime? StockParentProductDiscontinuedDate { get; set; }
        public bool? IsStockParentProductDiscontinued { get; set; }
        public int? DeliveryWeeksFrom { get; set; }
        public int? DeliveryWeeksTo { get; set; }
        public int? MinimumOrder { get; set; }
        public bool? isInternalStockProduct { get; set; }
        /// <summary>
        /// The tests expect the stock parent's balance here once that parent is discontinued,
        /// rather than the product's own balance.
        /// </summary>
        public int? StockBalance { get; set; }
        public DateTime? OnStockFromDate { get; set; }
        /// <summary>
        /// Incoming stock is shown only while the stock parent is not discontinued. Its date adds
        /// the delivery weeks to the stock date, or to today if that date is past.
        /// </summary>
        public bool ShowIncomingStock { get; set; }
        public int? IncomingStockBalance { get; set; }
        public DateTime? IncomingStockDeliveryDate { get; set; }
        public bool isNewProduct { get; set; }
        public bool isDiscountedProduct { get; set; }
        public int? DiscountPercentage { get; set; }
        public int? PriorityProductionLineID { get; set; }
        public DateTime? ProductionDate { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public DateTime? NearestDeliveryDate { get; set; }
        public bool LastChanceToOrder { get; set; }
        public int? DaysOnlineToJoin { get; set; }
        public int? OrderedQuantity { get; set; }
        /// <summary>
        /// Ordered quantity plus minimum order, for example 250 + 100 = 350; null when the minimum
        /// order is missing.
        /// </summary>
        public int? OrderedQuantityPlusMOQ { get; set; }
        /// <summary>
        /// Progress toward the next production-line price block and the quantity still missing. For
        /// example, 350 against a block starting at 1000 gives 35 and 650; within the last block
        /// they are 100 and 0.
        /// </summary>
        public int? NextPriceDropPercentage { get; set; }
        public int? NextPriceDropQuantity { get; set; }
        public string TransportationOriginCountryCode { get; set; }
        public string TransportationOriginCountryName { get; set; }
        public bool? isMarketingProduct { get; set; }
        public int BrandId { get; set; }
        public string BrandName { get; set; }
        public List<string> ProductColors { get; set; }
        public List<string> ProductDownloads { get; set; }
        public List<Product_FutureStock> ProductFutureStock { get; set; }
        public List<ProductPrice> ProductPrices { get; set; }
        /// <summary>
        /// Lowest and highest block prices, for example 4.38 and 5.00.
        /// </summary>
        public decimal MinPrice { get; set; }
        public decimal MaxPrice { get; set; }
    }
}
