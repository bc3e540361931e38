/*
 * Logo print type held in BannerDataMaster.LogoPrintTypes, by ID and name.
 */
namespace Models
{
    public class LogoPrintType
    {
        public int PrintLogoId { get; set; }
        public string Name { get; set; }
    }
}
