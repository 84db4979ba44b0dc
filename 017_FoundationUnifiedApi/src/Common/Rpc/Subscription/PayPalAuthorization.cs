using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// Paying through PayPal, by the token PayPal gave.
    /// </summary>
    [DataContract]
    public sealed class PayPalAuthorization : PaymentDetails
    {
        [DataMember]
        public string Token { get; set; }

        public override void Accept(IPaymentDetailsVisitor visitor) => Check.NotNull(visitor, nameof(visitor)).Visit(this);
    }
}
