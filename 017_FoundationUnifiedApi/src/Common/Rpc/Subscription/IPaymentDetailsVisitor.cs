namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// Handles each way of paying.
    /// </summary>
    public interface IPaymentDetailsVisitor
    {
        void Visit(PaymentCard method);

        void Visit(PayPalAuthorization method);

        void Visit(StoreAuthorization method);
    }
}
