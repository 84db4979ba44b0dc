using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// An upsell the backend proposes after a purchase.
    /// </summary>
    [DataContract]
    public sealed class UpsellProduct
    {
        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public UpsellType UpsellType { get; set; }

        [DataMember]
        public int Months { get; set; }
    }
}
