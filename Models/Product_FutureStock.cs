/*
 * A dated incoming stock amount, both nullable, with an expiry flag.
 */
using System;

namespace Models
{
    public class Product_FutureStock
    {
        public Nullable<DateTime> Date { get; set; }
        public Nullable<int> Value { get; set; }
        public bool isExpired { get; set; }
    }
}
