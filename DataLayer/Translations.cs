/*
 * Maps each data row to a Translation with its LanguageCode, Name and Description, keeping row
 * order. A DBNull column gives an empty string rather than null, so callers never see null texts.
 */
using System.Collections.Generic;
using System.Data;
using Models;

namespace DataLayer
{
    public class Translations
    {
        public List<Translation> ProcessDataRows(IEnumerable<DataRow> rows)
        {
            List<Translation> List = new List<Translation>();
            foreach (DataRow row in rows)
            {
                List.Add(new Translation
                {
                    LanguageCode = row["LanguageCode"].ToString(),
                    Name = row["Name"].ToString(),
                    Description = row["Description"].ToString()
                });
            }
            return List;
        }
    }
}
