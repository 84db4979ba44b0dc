/*
 * Tracking event interface with a single Notes string and, unlike the tagged events, no
 * EventMetadata attribute.
 */
using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Vpn.Client.Interface.Tracking.VL
{
    public interface ISelectVirtualLocation : IMetaEvent<ISelectVirtualLocation>
    {
        string Notes { get; set; }
    }
}
