/*
 * Target audience entry held in BannerDataMaster.TargetAudiences, by ID and customer type.
 */
namespace Models
{
    public class TargetAudience
    {
        public int Id { get; set; }
        public string CustomerType { get; set; }
    }
}
