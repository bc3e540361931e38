/*
 * Two value types for reward points: a child-user flag with a reward, and a user's rewards with
 * balance.
 */
using System;

namespace Models
{
    /// <summary>
    /// Being a struct, it is copied on assignment; its default has RewardId 0, IsChildUser false
    /// and null points.
    /// </summary>
    public struct ChildRewardPoints
    {
        public Nullable<decimal> RewaredPoints { get; set; }

        public bool IsChildUser { get; set; }

        public int RewardId { get; set; }
    }

    public struct GetUserRewards
    {
        public string Name { get; set; }

        public string CampaignName { get; set; }

        public Nullable<decimal> RewaredPoints { get; set; }

        public Nullable<decimal> BalanceRewards { get; set; }

        public string CompanyName { get; set; }
    }
}
