/*
 * Form data for a banner request: contact details, up to five product and quantity pairs, logo
 * type, delivery, budget, target audience and product-interest flags.
 */
namespace Models
{
    public class BannerList
    {
        public string Salutation { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string CompanyEmail { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Product1 to Product5 pair with Quantity1 to Quantity5 by number; each is int? so an
        /// unfilled slot stays null rather than becoming zero.
        /// </summary>
        public int? Product1 { get; set; }
        public int? Quantity1 { get; set; }
        public int? Product2 { get; set; }
        public int? Quantity2 { get; set; }
        public int? Product3 { get; set; }
        public int? Quantity3 { get; set; }
        public int? Product4 { get; set; }
        public int? Quantity4 { get; set; }
        public int? Product5 { get; set; }
        public int? Quantity5 { get; set; }
        public int? TypeofLogo { get; set; }
        /// <summary>
        /// RequiredBy is plain text; no date parsing or check happens here.
        /// </summary>
        public string RequiredBy { get; set; }
        public int? DeliveryType { get; set; }
        /// <summary>
        /// The four bool? flags keep three states: true, false, or null when not answered.
        /// </summary>
        public bool? DigitalProducts { get; set; }
        public bool? PhysicalProducts { get; set; }
        public bool? Merchandise_CompanyLogo { get; set; }
        public bool? WhiteLabelling_Program { get; set; }
        public decimal? AnnualBudget { get; set; }
        public int? Target_Audience { get; set; }
        public string BrandName { get; set; }
        public string ModelNo { get; set; }
        public int? Quantity { get; set; }
        public decimal? Target_Price { get; set; }
        public int? BillBoardId { get; set; }
        public int? BannerId { get; set; }
        public string DigitalProductName { get; set; }
        public string PhysicalProductName { get; set; }


    }
}
