/*
 * The name of one object, by ObjectID, in one language.
 */
namespace Models
{
    public class TranslationExportModel
    {
        public int ObjectID { get; set; }
        public string LanguageCode { get; set; }
        public string Name { get; set; }
    }
}
