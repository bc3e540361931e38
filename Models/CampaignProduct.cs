using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
 
namespace Models
{
    /// <summary>
    /// Combines campaign display settings, campaign and reward details and paged product lists in
    /// one model. It inherits isDeleted and Action from BaseClass.
    /// </summary>
    public class CampaignProduct : BaseClass
    {
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the image.
        /// </summary>
        /// <value>
        /// The name of the image.
        /// </value>
        [StringLength(100)]
        public string ImageName { get; set; }

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        /// <value>
        /// The image URL.
        /// </value>
        public string ImageURL { get; set; }


        /// <summary>
        /// Gets or sets the color of the block.
        /// </summary>
        /// <value>
        /// The color of the block.
        /// </value>
        [Required]
        public string BlockColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text.
        /// </value>
        [Required]
        public string TextColor { get; set; }

        /// <summary>
        /// Gets or sets the visible from.
        /// </summary>
        /// <value>
        /// The visible from.
        /// </value>
        public Nullable<DateTime> VisibleFrom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public Nullable<bool> IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the visible to.
        /// </summary>
        /// <value>
        /// The visible to.
        /// </value>
        public Nullable<DateTime> VisibleTo { get; set; }

        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        /// <value>
        /// The customer identifier.
        /// </value>
        [Required]
        public int CustomerID { get; set; }

        /// <summary>
        /// Gets or sets the number of products.
        /// </summary>
        /// <value>
        /// The number of products.
        /// </value>
        public Nullable<int> NumberOfProducts{get;set;}

        /// <summary>
        /// Gets or sets the index of the products page.
        /// </summary>
        /// <value>
        /// The index of the products page.
        /// </value>
        public Nullable<int> ProductsPageIndex { get; set; }

        /// <summary>
        /// Gets or sets the size of the products page.
        /// </summary>
        /// <value>
        /// The size of the products page.
        /// </value>
        public Nullable<int> ProductsPageSize { get; set; }

        /// <summary>
        /// start and end are a third nullable pair beside ProductsPageIndex/ProductsPageSize and
        /// PageIndex/PageSize. Nothing in this type ties the three pairs together.
        /// </summary>
        public Nullable<int> start { get; set; }
        public Nullable<int> end { get; set; }

        public string CampaignName { get; set; }
        public string CampaignDesc { get; set; }
        /// <summary>
        /// Campaign expiry bounds and RewardExpiredDate are strings, so no date format is checked.
        /// The VisibleFrom and VisibleTo values above are typed dates.
        /// </summary>
        public string CampaignExpiredFrom { get; set; }

        public string CampaignExpiredTo { get; set; }
        /// <summary>
        /// BalancePoints, CampaignId, UserID and ProductCount are non-nullable, so an omitted value
        /// binds as 0.
        /// </summary>
        public int BalancePoints { get; set; }

        public int CampaignId { get; set; }

        public int UserID { get; set; }

        public string RewardExpiredDate { get; set; }

        public int ProductCount{ get; set; }

        /// <summary>
        /// Products, ProductPrices and Translations start as null, not as empty lists. Check them
        /// before enumerating.
        /// </summary>
        public List<ProductPreview> Products { get; set; }
        public List<ProductPrice> ProductPrices { get; set; }
        public List<Translation> Translations { get; set; }
        /// <summary>
        /// These are nullable, so a null value means unset and stays distinct from 0.
        /// </summary>
        public Nullable<int> PageIndex { get; set; }
        public Nullable<int> PageSize { get; set; }
        public Nullable<int> TotalItemsCount { get; set; }
    }
}
