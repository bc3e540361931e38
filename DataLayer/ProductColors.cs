/*
 * Turns data rows into a list of their ColorName values in row order; a DBNull color becomes an
 * empty string.
 */
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public class ProductColors
    {
        public List<string> ProcessProductPreviewDataRows(IEnumerable<DataRow> rows)
        {
            List<string> List = new List<string>();
            foreach (DataRow row in rows)
                List.Add(row["ColorName"].ToString());
            return List;
        }
    }
}
