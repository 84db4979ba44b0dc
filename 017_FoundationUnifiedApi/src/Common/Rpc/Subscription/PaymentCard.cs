using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// Paying by card.
    /// </summary>
    [DataContract]
    public sealed class PaymentCard : PaymentDetails
    {
        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public string Cvc { get; set; }

        [DataMember]
        public int ExpiryMonth { get; set; }

        [DataMember]
        public int ExpiryYear { get; set; }

        [DataMember]
        public string HolderName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public PostalAddress Address { get; set; }

        public override void Accept(IPaymentDetailsVisitor visitor) => Check.NotNull(visitor, nameof(visitor)).Visit(this);
    }
}
