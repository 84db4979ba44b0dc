/*
 * Exposes the current VPN location as read-only, with an event that carries the new location
 * whenever it changes.
 */
using Foundation.Common;
using Foundation.Vpn.Common;

namespace Velbelor.Windows.Services.Location
{
    public interface ICurrentLocationService
    {
        event ValueEventHandler<VpnLocation> CurrentLocationChanged;

        VpnLocation CurrentLocation { get; }
    }
}
