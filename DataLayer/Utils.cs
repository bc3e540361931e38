using System;

namespace DataLayer
{
    public static class Utils
    {
        /// <summary>
        /// Rounds a price to whole cents, halves away from zero.
        /// </summary>
        public static decimal LinkRound(decimal price)
        {
            // With AwayFromZero, 2.345 becomes 2.35 and -2.345 becomes -2.35, where banker's
            // rounding would give 2.34.
            return Math.Round(price, 2, MidpointRounding.AwayFromZero);
        }
    }
}
