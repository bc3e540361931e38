/*
 * A customer's social media entry; both IDs are nullable, so either may be unset.
 */
using System;

namespace Models
{
    public class CustomerSocialMedia
    {
        public Nullable<int> SocialMediaID { get; set; }
        public Nullable<int> CustomerID { get; set; }
        public string Name { get; set; }
        public string ShortCode { get; set; }
    }
}
