/*
 * Pairs a BillboardAdID with a ProductRoleID; either may be null.
 */
namespace Models
{
    public class BillboardAd_ProductRole
    {
        public int? BillboardAdID { get; set; }
        public int? ProductRoleID { get; set; }
    }
}
