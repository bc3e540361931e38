/*
 * Fields posted to the campaign reward endpoints: user, points, campaign, optional expiry date,
 * active flag, description, IsPointAdd and mail address.
 */
using System;

namespace Models
{
    public class AddRewards : BaseClass
    {
        public int UserId { get; set; }
        public int RewardPoints { get; set; }
        public int CampaignId { get; set; }
        public Nullable<DateTime> ExpairyDate { get; set; }
        public bool IsActive { get; set; }
        public string Desc { get; set; }
        public bool IsPointAdd { get; set; }
        public string Email { get; set; }
    }
}
