using System;

namespace Models
{
    /// <summary>
    /// BaseClass.
    /// </summary>
    public class BaseClass
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BaseClass"/> is isDeleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if isDeleted; otherwise, <c>false</c>.
        /// </value>
        public Nullable<bool> isDeleted { get; set; }
        /// <summary>
        /// The action
        /// </summary>
        public ActionOptions Action { get; set; }
    }
}
