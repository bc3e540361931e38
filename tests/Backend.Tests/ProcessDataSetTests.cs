/*
 * Unit tests of the campaign product list rules, run without a database. The constructor builds a
 * DataSet with the table and column names ProcessDataSet reads, plus one campaign with id 1, and
 * each test adds product and price rows before calling Result. Table turns a compact column spec
 * into typed columns, and Product fills a product row with defaults that each test overrides by
 * name. Result then runs the whole set and picks one product. xUnit builds a new instance for each
 * test, so every test starts from the same nearly empty tables.
 */
using System;
using System.Data;
using System.Linq;
using DataLayer;
using Models;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The rules of the campaign product list (GET api/{language_id}/CampaignProduct/{Campaignid}/{CustomerId}), run on CampaignBO.ProcessDataSet with the 12 tables that the CampaignProduct procedure returns.</summary>
    public class ProcessDataSetTests
    {
        readonly DataSet ds = new DataSet();

        public ProcessDataSetTests()
        {
            Table("CampaignMaster", "CampaignId:int CampaignDesc ValidFrom ValidTo CampaignName NumberOfProducts:int");
            // Column names are those ProcessDataSet reads, for example
            // PriorityProductProductionLineID, whose value ends up in the model's
            // PriorityProductionLineID.
            Table("CampaignProducts", "CampaignId:int ProductID:int ProductIdManual SupplierQualityLevel:int ParentProductID:int StockParentProductID:int "
                + "StockParentProductDiscontinuedDate:date ProductName SupplierID ImageName ProductCardLabel ProductUnitName CurrencyCode DeliveryWeeksFrom:int "
                + "DeliveryWeeksTo:int MinimumOrder:int isInternalStockProduct:bool StockBalance:int PriorityProductProductionLineID:int ProductionDate:date "
                + "DeliveryDate:date NearestDeliveryDate:date OrderedQuantity:int TransportationOriginCountryCode TransportationOriginCountryName "
                + "isMarketingProduct:bool BrandId:int BrandName ParentStockBalance:int ParentOnStockFromDate:date TreatDeliveryWeeksAsDaysForISPs:bool "
                + "ProductNewEndDate:date ProductDiscountEndDate:date ProductDiscountPercentage:int VATPercentage:double");
            Table("ProductPrices", "CampaignId:int ProductID:int MinimumQuantity:int MaximumQuantity:int Price:decimal ProductPriceID:int");
            Table("CustomerProductFixedLogos", "CampaignId:int ProductID:int LogoTypeID:int LogoPositionID:int LogoMaxAreaID:int NumberOfColors:int");
            Table("ProductPrintPrices", "ProductID:int LogoTypeID:int LogoPositionID:int LogoMaxAreaID:int NumberOfColors:int isFixedLogo:bool ProductPriceID:int Price:decimal");
            Table("ProductionLinePrices", "CampaignId:int ProductionLineID:int MinimumQuantity:int MaximumQuantity:int Price:decimal ProductionLinePriceID:int");
            Table("ProductionLinePrintPrices", "ProductionLineID:int LogoTypeID:int LogoPositionID:int LogoMaxAreaID:int NumberOfColors:int isFixedLogo:bool ProductionLinePriceID:int Price:decimal");
            Table("Translations", "ObjectID:int LanguageCode Name Description");
            Table("ProductColors", "ProductID:int ColorName");
            Table("ProductFutureStocks", "ProductID:int Date:date Value:int");
            Table("ParentProductFutureStocks", "ProductID:int Date:date Value:int");
            Table("ProductDownloads", "ProductID:int FileName");
            // This is the single campaign, and Product's default CampaignId of 1 points to it;
            // Result's Single() relies on there being exactly one campaign.
            ds.Tables["CampaignMaster"].Rows.Add(1, "Summer sale", "2026-01-01", "2027-01-01", "Summer", 1);
        }

        /// <summary>
        /// Each space-separated entry is name or name:type. No type means string; int, bool, date
        /// and double map to their .NET types, and any other suffix gives decimal. For example,
        /// "Price:decimal" makes a decimal column named Price.
        /// </summary>
        void Table(string name, string columns)
        {
            var table = ds.Tables.Add(name);
            foreach (string column in columns.Split(' '))
            {
                string[] c = column.Split(':');
                Type type = c.Length == 1 ? typeof(string) : c[1] == "int" ? typeof(int) : c[1] == "bool" ? typeof(bool)
                    : c[1] == "date" ? typeof(DateTime) : c[1] == "double" ? typeof(double) : typeof(decimal);
                table.Columns.Add(c[0], type);
            }
        }

        /// <summary>
        /// Sets the defaults the processing needs: 25 percent VAT, 2 delivery weeks, minimum order
        /// 1, nothing ordered and flags false. It then applies each name–value pair in turn; a null
        /// value becomes DBNull, which is how a test blanks out a default such as MinimumOrder.
        /// </summary>
        void Product(int id, params object[] nameValues)
        {
            DataRow row = ds.Tables["CampaignProducts"].NewRow();
            row["CampaignId"] = 1; row["ProductID"] = id; row["ProductName"] = "Product " + id; row["isInternalStockProduct"] = false;
            row["isMarketingProduct"] = false; row["BrandId"] = 1; row["OrderedQuantity"] = 0; row["TreatDeliveryWeeksAsDaysForISPs"] = false;
            row["DeliveryWeeksTo"] = 2; row["MinimumOrder"] = 1; row["VATPercentage"] = 25.0;
            for (int i = 0; i < nameValues.Length; i += 2)
                row[(string)nameValues[i]] = nameValues[i + 1] ?? DBNull.Value;
            ds.Tables["CampaignProducts"].Rows.Add(row);
        }

        /// <summary>
        /// Processes the whole DataSet on each call, rebuilding every product; Single fails if the
        /// id is missing or appears twice.
        /// </summary>
        ProductPreview Result(int id)
        {
            return new CampaignBO().ProcessDataSet(ds, true, null, null).Single().Products.Single(p => p.ProductID == id);
        }

        [Fact]
        public void BlockPricesIncludeVatRoundedToCentsAndVariantsTakeTheirParentsBlocksFromTheirMinimumOrder()
        {
            Product(1, "MinimumOrder", 50);
            // Product 2 is a variant of product 1 with its own minimum order of 100 and no price
            // rows of its own.
            Product(2, "ParentProductID", 1, "MinimumOrder", 100);
            ds.Tables["ProductPrices"].Rows.Add(1, 1, 50, 99, 4.00m, 11);
            ds.Tables["ProductPrices"].Rows.Add(1, 1, 100, 499, 3.50m, 12);

            var product = Result(1);
            // 4.00 × 1.25 = 5.00, and 3.50 × 1.25 = 4.375, rounded half away from zero to 4.38.
            Assert.Equal(new[] { 5.00m, 4.38m }, product.ProductPrices.Select(p => p.Price));
            Assert.Equal(4.38m, product.MinPrice);
            Assert.Equal(5.00m, product.MaxPrice);
            // The blocks keep their ProductPriceID, which print fees use to attach to a block.
            Assert.Equal(new int?[] { 11, 12 }, product.ProductPrices.Select(p => (int?)p.ProductPriceID));

            var variant = Result(2);
            // The variant gets only the parent block that holds its minimum order of 100, so the
            // 50–99 block is dropped.
            Assert.Equal(12, variant.ProductPrices.Single().ProductPriceID);
            Assert.Equal(100, variant.ProductPrices[0].MinimumQuantity);
        }

        [Fact]
        public void FixedLogoPrintFeesWithVatAreAddedToEachPrice()
        {
            Product(1); // the customer's fixed logo selects the matching fee
            Product(2); // no customer logo: the fees marked as fixed logo
            Product(3); // no fixed logo at all: no fee
            foreach (int id in new[] { 1, 2, 3 })
                ds.Tables["ProductPrices"].Rows.Add(1, id, 1, 99, 4.00m, id * 10);
            // The customer's logo on product 1 has type 5, position 1, no area and 2 colors.
            ds.Tables["CustomerProductFixedLogos"].Rows.Add(1, 1, 5, 1, DBNull.Value, 2);
            // Both fees of product 1 attach to price block 10 and differ only in color count; only
            // the 0.80 fee matches the customer's 2 colors.
            ds.Tables["ProductPrintPrices"].Rows.Add(1, 5, 1, DBNull.Value, 2, false, 10, 0.80m);
            ds.Tables["ProductPrintPrices"].Rows.Add(1, 5, 1, DBNull.Value, 1, false, 10, 9.00m);
            // Product 2's fee is marked isFixedLogo and applies without any customer logo; product
            // 3's fee is not marked, so it does not apply.
            ds.Tables["ProductPrintPrices"].Rows.Add(2, 5, 1, 1, 1, true, 20, 0.40m);
            ds.Tables["ProductPrintPrices"].Rows.Add(3, 5, 1, 1, 1, false, 30, 0.40m);

            // Product 1: (4.00 + 0.80) × 1.25 = 6.00. Product 2: (4.00 + 0.40) × 1.25 = 5.50.
            // Product 3: 4.00 × 1.25 = 5.00.
            Assert.Equal(6.00m, Result(1).ProductPrices.Single().Price);
            Assert.Equal(5.50m, Result(2).ProductPrices.Single().Price);
            Assert.Equal(5.00m, Result(3).ProductPrices.Single().Price);
        }

        [Fact]
        public void ProductionLinePricesGiveTheNextPriceDropAndTheLastChanceToOrder()
        {
            Product(1, "PriorityProductProductionLineID", 7, "OrderedQuantity", 250, "MinimumOrder", 100, "ProductionDate", DateTime.Now.Date.AddDays(3));
            Product(2, "PriorityProductProductionLineID", 8, "OrderedQuantity", 1500, "MinimumOrder", 100, "ProductionDate", DateTime.Now.Date.AddDays(30));
            Product(3, "PriorityProductProductionLineID", 9, "OrderedQuantity", 250, "MinimumOrder", null);
            foreach (int line in new[] { 7, 8, 9 })
            {
                // Each line has three blocks: 1–299 at 1.00, 300–999 at 0.80 and 1000 up at 0.60,
                // with ids line × 10 + 1 to + 3.
                ds.Tables["ProductionLinePrices"].Rows.Add(1, line, 1, 299, 1.00m, line * 10 + 1);
                ds.Tables["ProductionLinePrices"].Rows.Add(1, line, 300, 999, 0.80m, line * 10 + 2);
                ds.Tables["ProductionLinePrices"].Rows.Add(1, line, 1000, int.MaxValue, 0.60m, line * 10 + 3);
            }
            ds.Tables["ProductionLinePrintPrices"].Rows.Add(7, 1, 1, 1, 1, true, 72, 0.20m);

            var product = Result(1);
            // 250 + 100 = 350 lies in the 300–999 block. The next drop at 1000 is 650 away, and
            // 350 is 35 percent of 1000.
            Assert.Equal(350, product.OrderedQuantityPlusMOQ);
            Assert.Equal(35, product.NextPriceDropPercentage);
            Assert.Equal(650, product.NextPriceDropQuantity);
            // With VAT: 1.00 × 1.25 = 1.25, (0.80 + 0.20) × 1.25 = 1.25, and 0.60 × 1.25 = 0.75.
            Assert.Equal(new[] { 1.25m, 1.25m, 0.75m }, product.ProductPrices.Select(p => p.Price));
            // Production 3 days away counts as the last chance to order, with 2 days online left
            // to join; product 2's 30 days does not.
            Assert.True(product.LastChanceToOrder);
            Assert.Equal(2, product.DaysOnlineToJoin);

            var lastBlock = Result(2);
            // 1500 + 100 = 1600 is already in the last block, so the drop shows as 100 percent
            // reached with 0 to go.
            Assert.Equal(100, lastBlock.NextPriceDropPercentage);
            Assert.Equal(0, lastBlock.NextPriceDropQuantity);
            Assert.False(lastBlock.LastChanceToOrder);

            var noMinimumOrder = Result(3); // no ordered quantity plus MOQ: no next price drop to show
            Assert.Null(noMinimumOrder.NextPriceDropPercentage);
            Assert.Null(noMinimumOrder.NextPriceDropQuantity);
            Assert.Equal(new[] { 1.25m, 1.00m, 0.75m }, noMinimumOrder.ProductPrices.Select(p => p.Price));
        }

        [Fact]
        public void StockParentsGiveStockAndIncomingStockUnlessDiscontinued()
        {
            // Product 1's stock parent was discontinued yesterday, so the parent's 40 is expected
            // in place of the product's own 5. Product 2's parent is discontinued only in 10 days,
            // so it still counts as active.
            Product(1, "StockParentProductID", 50, "StockParentProductDiscontinuedDate", DateTime.Now.AddDays(-1), "ParentStockBalance", 40, "StockBalance", 5);
            Product(2, "StockParentProductID", 51, "StockParentProductDiscontinuedDate", DateTime.Now.AddDays(10), "ParentStockBalance", 60);
            ds.Tables["ParentProductFutureStocks"].Rows.Add(50, DateTime.Now.Date.AddDays(5), 100);
            ds.Tables["ParentProductFutureStocks"].Rows.Add(51, DateTime.Now.Date.AddDays(5), 200);

            var discontinued = Result(1);
            Assert.True(discontinued.IsStockParentProductDiscontinued);
            Assert.Equal(40, discontinued.StockBalance);
            Assert.False(discontinued.ShowIncomingStock);

            var active = Result(2);
            Assert.False(active.IsStockParentProductDiscontinued);
            Assert.True(active.ShowIncomingStock);
            Assert.Equal(200, active.IncomingStockBalance);
            // The parent's stock date plus the default 2 delivery weeks gives 5 + 14 days from
            // today.
            Assert.Equal(DateTime.Now.Date.AddDays(5 + 14), active.IncomingStockDeliveryDate);
        }

        [Fact]
        public void NewAndDiscountedProductsFollowTheirEndDates()
        {
            // Product 1 is new until tomorrow and has a discount with no end date; product 2's new
            // and discount dates are past; product 3 has a discount end date but no percentage.
            Product(1, "ProductNewEndDate", DateTime.Now.AddDays(1), "ProductDiscountPercentage", 10);
            Product(2, "ProductNewEndDate", DateTime.Now.AddDays(-1), "ProductDiscountPercentage", 10, "ProductDiscountEndDate", DateTime.Now.AddDays(-1));
            Product(3, "ProductDiscountEndDate", DateTime.Now.AddDays(1));

            Assert.True(Result(1).isNewProduct);
            Assert.True(Result(1).isDiscountedProduct);
            Assert.Equal(10, Result(1).DiscountPercentage);
            Assert.False(Result(2).isNewProduct);
            Assert.False(Result(2).isDiscountedProduct);
            Assert.False(Result(3).isDiscountedProduct);
        }

        [Fact]
        public void FutureStockDatedInThePastCountsFromToday()
        {
            Product(1, "DeliveryWeeksTo", 3);
            Product(2, "DeliveryWeeksTo", 3, "isInternalStockProduct", true, "TreatDeliveryWeeksAsDaysForISPs", true);
            Product(3, "DeliveryWeeksTo", null);
            // The first two stock rows are dated 10 days ago; the third is in 5 days, for a
            // product without delivery weeks.
            ds.Tables["ProductFutureStocks"].Rows.Add(1, DateTime.Now.Date.AddDays(-10), 20);
            ds.Tables["ProductFutureStocks"].Rows.Add(2, DateTime.Now.Date.AddDays(-10), 30);
            ds.Tables["ProductFutureStocks"].Rows.Add(3, DateTime.Now.Date.AddDays(5), 40);

            Assert.Equal(20, Result(1).IncomingStockBalance);
            // Stock dated in the past counts from today, so 3 delivery weeks give today + 21 days.
            Assert.Equal(DateTime.Now.Date.AddDays(21), Result(1).IncomingStockDeliveryDate);
            // For an internal stock product with TreatDeliveryWeeksAsDaysForISPs, the 3 counts as
            // days: today + 3.
            Assert.Equal(DateTime.Now.Date.AddDays(3), Result(2).IncomingStockDeliveryDate);
            Assert.Equal(40, Result(3).IncomingStockBalance); // no delivery weeks: the incoming stock without a delivery date
            Assert.Null(Result(3).IncomingStockDeliveryDate);
        }
    }
}
