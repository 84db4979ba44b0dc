/*
 * Tracking event tagged "gdpr_pptos" that carries a single Notes string.
 */
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Vpn.Client.Interface.Tracking
{
    [EventMetadata("gdpr_pptos")]
    public interface IGdprPPTosEvent : IMetaEvent<IGdprPPTosEvent>
    {
        string Notes { get; set; }
    }
}
