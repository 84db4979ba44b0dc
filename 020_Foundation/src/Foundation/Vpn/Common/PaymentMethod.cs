/*
 * Payment methods. CreditCard is the only member, and because it is 0 it is also the default
 * value.
 */
namespace Foundation.Vpn.Common
{
    public enum PaymentMethod
    {
        CreditCard = 0
    }
}
