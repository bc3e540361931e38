using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Models
{
    /// <summary>
    /// The ids here are non-nullable int, unlike the int? ids of the invisible-to-child request, so
    /// a bound value is never null. IncludeSubcategories and IncludeProducts default to false when
    /// omitted. Categories and Products carry no attribute and may be null.
    /// </summary>
    public class CategoriesProductsSetVisibleToChildWebshopRequest
    {
        /// <summary>
        /// Gets or sets the parent customer identifier.
        /// </summary>
        /// <value>
        /// The parent customer identifier.
        /// </value>
        [Required]
        public int ParentCustomerID { get; set; }

        /// <summary>
        /// Gets or sets the child customer identifier.
        /// </summary>
        /// <value>
        /// The child customer identifier.
        /// </value>
        [Required]
        public int ChildCustomerID { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [include subcategories].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include subcategories]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeSubcategories { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include products].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include products]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeProducts { get; set; }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>
        /// The categories.
        /// </value>
        public List<int> Categories { get; set; }

        /// <summary>
        /// Gets or sets the products.
        /// </summary>
        /// <value>
        /// The products.
        /// </value>
        public List<int> Products { get; set; }
    }
}
