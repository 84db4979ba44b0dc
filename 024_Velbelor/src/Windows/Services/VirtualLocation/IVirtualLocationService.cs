/*
 * Exposes the collection of available VPN locations and a settable current location. An event
 * carries the new location when the current one changes.
 */
using Foundation.Vpn;
using System.Collections.Generic;
using Foundation.Common;
using Foundation.Vpn.Common;

namespace Velbelor.Windows.Services.VirtualLocation
{
    public interface IVirtualLocationService
    {
        event ValueEventHandler<VpnLocation> CurrentLocationChanged;

        // Gets the list of available locations
        ICollection<VpnLocation> AvailableLocations { get; }

        // Current location
        VpnLocation CurrentLocation { get; set; }
    }
}
