using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// How long a product runs.
    /// </summary>
    [DataContract]
    public sealed class SubscriptionPeriod
    {
        [DataMember]
        public int Months { get; set; }

        [DataMember]
        public int Days { get; set; }

        [DataMember]
        public DateTime Start { get; set; }

        [DataMember]
        public DateTime End { get; set; }
    }
}
