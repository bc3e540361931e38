using System.Collections.Generic;
using System.Configuration;
using System.Data;

namespace DataLayer
{
    public class Products
    {
        /// <summary>
        /// Download links of a product's files. pageSize, pageIndex and translations serve other callers of the wider webshop.
        /// </summary>
        public List<string> ProcessProductDownloads(IEnumerable<DataRow> rows, int? pageSize, int? pageIndex, bool translations)
        {
            List<string> List = new List<string>();
            // Each link is FilesURL40 + "ProductDownloads/{ProductID}/{FileName}". For example,
            // ProductID 12 and FileName a.pdf give FilesURL40 + ProductDownloads/12/a.pdf, so the
            // setting must carry its own trailing separator.
            foreach (DataRow row in rows)
                List.Add(ConfigurationManager.AppSettings["FilesURL40"] + "ProductDownloads/" + row["ProductID"].ToString() + "/" + row["FileName"].ToString());
            return List;
        }
    }
}
