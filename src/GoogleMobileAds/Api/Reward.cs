using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A user rewarding.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Gets the item type of the reward.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets the amount of the reward item.
        /// </summary>
        public double Amount { get; set; }
    }
}
