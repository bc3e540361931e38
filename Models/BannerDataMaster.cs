/*
 * Groups the banner lookup lists; each list starts empty, so callers can add items without null
 * checks.
 */
using System.Collections.Generic;

namespace Models
{
    public class BannerDataMaster
    {
        public List<BannerProduct> BannerProducts = new List<BannerProduct>();
        public  List<LogoPrintType> LogoPrintTypes = new List<LogoPrintType>();
        public List<TargetAudience> TargetAudiences = new List<TargetAudience>();

    }
}
