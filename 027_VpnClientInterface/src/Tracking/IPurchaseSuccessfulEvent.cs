/*
 * Tracking event tagged "purchase_successful" whose four string properties record the placement,
 * source, transaction id and SKU of a purchase.
 */
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Vpn.Client.Interface.Tracking
{
    [EventMetadata("purchase_successful")]
    public interface IPurchaseSuccessfulEvent : IMetaEvent<IPurchaseSuccessfulEvent>
    {
        string Placement { get; set; }
        string Source { get; set; }
        string TransactionId { get; set; }
        string Sku { get; set; }
    }
}
