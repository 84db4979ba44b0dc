using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The traffic of the current bandwidth period: bytes used of the limit and when the period
    /// resets.
    /// </summary>
    [DataContract]
    public sealed class BandwidthStatus
    {
        /// <summary>
        /// The status of an account without a limit.
        /// </summary>
        public static BandwidthStatus Default => new BandwidthStatus();

        [DataMember]
        public long Limit { get; set; }

        [DataMember]
        public long Consumed { get; set; }

        [DataMember]
        public bool IsLimitReached { get; set; }

        [DataMember]
        public TimeSpan PeriodDuration { get; set; }

        [DataMember]
        public TimeSpan ResetTimeRemaining { get; set; }

        [DataMember]
        public DateTime NextPeriodStart { get; set; }
    }
}
