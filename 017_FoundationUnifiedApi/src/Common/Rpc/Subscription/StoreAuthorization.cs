using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// Paying through the app store, by what the store reported of the purchase.
    /// </summary>
    [DataContract]
    public sealed class StoreAuthorization : PaymentDetails
    {
        [DataMember]
        public string PurchaseToken { get; set; }

        [DataMember]
        public string CollectionToken { get; set; }

        [DataMember]
        public string AppVersion { get; set; }

        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public string Status { get; set; }

        public override void Accept(IPaymentDetailsVisitor visitor) => Check.NotNull(visitor, nameof(visitor)).Visit(this);
    }
}
