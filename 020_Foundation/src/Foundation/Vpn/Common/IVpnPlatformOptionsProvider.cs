/*
 * Exposes a settable UseNetFilterSdk flag and an event for its changes.
 */
using Foundation.Common;

namespace Foundation.Vpn.Common
{
    public interface IVpnPlatformOptionsProvider
    {
        event ValueEventHandler<bool> UseNetFilterSdkChanged;

        bool UseNetFilterSdk { get; set; }
    }
}
