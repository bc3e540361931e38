using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Models;

namespace DataLayer
{
    public class ProductFutureStock
    {
        /// <summary>
        /// Incoming stock of a product, soonest first. pageSize, pageIndex and translations serve other callers of the wider webshop.
        /// </summary>
        public List<Product_FutureStock> ProcessProductDataRows(IEnumerable<DataRow> rows, int? pageSize, int? pageIndex, bool translations)
        {
            // OrderBy is stable and sorts a null Date before any date, so undated rows come first;
            // isExpired is never set and stays false.
            return rows.Select(row => new Product_FutureStock
            {
                Date = row.Field<DateTime?>("Date"),
                Value = row.Field<int?>("Value")
            }).OrderBy(x => x.Date).ToList();
        }
    }
}
