using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// A subscription plan offered for purchase.
    /// </summary>
    [DataContract]
    public sealed class Product
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public SubscriptionPeriod Duration { get; set; }

        [DataMember]
        public ProductPrice Price { get; set; }

        [DataMember]
        public string SavePercent { get; set; }

        [DataMember]
        public bool IsOptinTrial { get; set; }

        [DataMember]
        public Uri LinkToWeb { get; set; }

        [DataMember]
        public int DataContractVersion { get; set; }
    }
}
