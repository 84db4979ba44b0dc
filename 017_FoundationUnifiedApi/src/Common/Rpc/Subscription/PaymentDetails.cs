using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// How a purchase is paid; a visitor handles each way.
    /// </summary>
    [DataContract]
    public abstract class PaymentDetails
    {
        public abstract void Accept(IPaymentDetailsVisitor visitor);
    }
}
