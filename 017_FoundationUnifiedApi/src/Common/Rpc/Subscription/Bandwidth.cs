using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The traffic of the last 24 hours, its soft limit and the status of the period.
    /// </summary>
    [DataContract]
    public sealed class Bandwidth
    {
        [DataMember]
        public long Last24Hours { get; set; }

        [DataMember]
        public long SoftLimit { get; set; }

        [DataMember]
        public BandwidthStatus Status { get; set; }
    }
}
