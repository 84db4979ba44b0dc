using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// An application offered in a bundle with the subscription.
    /// </summary>
    [DataContract]
    public sealed class BundleApplication
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Deeplink { get; set; }

        [DataMember]
        public string ReportingId { get; set; }

        [DataMember]
        public bool IsNew { get; set; }

        [DataMember]
        public bool IsRedeemed { get; set; }

        [DataMember]
        public string RedeemUrl { get; set; }

        [DataMember]
        public string PricePerMonth { get; set; }

        [DataMember]
        public int DataContractVersion { get; set; }
    }
}
