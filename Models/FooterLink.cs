/*
 * Customer footer link with description, URL and translations, inheriting isDeleted and Action
 * from BaseClass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Models
{
    public class  FooterLink :BaseClass
    {
        public Nullable<int> FooterLinkID { get; set; }

        public Nullable<int> CustomerID { get; set; }

        public string Description { get; set; }

        public string URL { get; set; }
        
        public List<Translation> Translations { get; set; }

        /// <summary>
        /// Typed as a single FooterLink, so one nested link of the same type fits here, not a list.
        /// </summary>
        public FooterLink ChildCustomerFooterLinks { get; set; }
        public string CustomerName { get; set; }
        public Nullable<int> TotalItemsCount { get; set; }



    }
}
