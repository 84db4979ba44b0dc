using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// How the daily bandwidth limit applies, as service discovery gives it.
    /// </summary>
    [DataContract]
    public sealed class BandwidthInfoConfig
    {
        [DataMember]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// The limit above which the limit of a status counts.
        /// </summary>
        [DataMember]
        public long Threshold { get; set; }

        [DataMember]
        public TimeSpan Timeout { get; set; }
    }
}
