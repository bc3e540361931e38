using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// Class CategoriesProductsBulkRemoveRequest.
    /// </summary>
    public class CategoriesProductsBulkRemoveRequest
    {
        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        /// <value>
        /// The customer identifier.
        /// </value>
        public int? CustomerID { get; set; }

        /// <summary>
        /// Gets or sets the category identifier.
        /// </summary>
        /// <value>
        /// The category identifier.
        /// </value>
        public int? CategoryID { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [remove batch products].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [remove batch products]; otherwise, <c>false</c>.
        /// </value>
        public bool RemoveBatchProducts { get; set; }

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
