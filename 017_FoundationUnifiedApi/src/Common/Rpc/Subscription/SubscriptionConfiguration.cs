using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// What the backend offers to the device: the products for sale and feature hints.
    /// </summary>
    [DataContract]
    public sealed class SubscriptionConfiguration
    {
        /// <summary>
        /// The configuration before the backend was asked: no product, no hint.
        /// </summary>
        public static readonly SubscriptionConfiguration Undefined = new SubscriptionConfiguration();

        public SubscriptionConfiguration()
        {
            Products = Array.Empty<Product>();
        }

        [DataMember]
        public Product[] Products { get; set; }

        [DataMember]
        public FeatureHint FeatureHint { get; set; }

        [DataMember]
        public CardPaymentHint CardPaymentHint { get; set; }

        [DataMember]
        public string ChatUrl { get; set; }

        [DataMember]
        public int DataContractVersion { get; set; }

        [DataMember]
        public DateTime DataContractTimestamp { get; set; }
    }
}
