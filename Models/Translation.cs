/*
 * A name and description in the language given by LanguageCode.
 */
namespace Models
{
    public class Translation
    {
        public string LanguageCode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
