using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// What a purchase or an upsell decision came to.
    /// </summary>
    [DataContract]
    public sealed class PurchaseReceipt
    {
        [DataMember]
        public PurchaseError Error { get; set; }

        [DataMember]
        public SubscriptionStatus Subscription { get; set; }

        [DataMember]
        public UpsellProduct ProposedUpsell { get; set; }

        [DataMember]
        public PurchaseDeclineReason DeclineReason { get; set; }
    }
}
