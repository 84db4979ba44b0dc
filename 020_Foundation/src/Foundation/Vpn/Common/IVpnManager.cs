/*
 * Contract for running the VPN. It starts the tunnel at a chosen virtual location and stops it. It
 * also exposes the state, status, available locations and traffic statistics, with events that
 * report changes to the location, state and statistics.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Common;

namespace Foundation.Vpn.Common
{
    public interface IVpnManager
    {
        VpnState State { get; }

        IVpnStatus VpnStatus { get; }

        IReadOnlyCollection<IVirtualLocation> AvailableVirtualLocations { get; }

        IVirtualLocation CurrentVirtualLocation { get; set; }

        VpnStatistics Statistics { get; }

        event ValueEventHandler<IVirtualLocation> CurrentVirtualLocationChanged;

        event ValueEventHandler<VpnState> StateChanged;

        event ValueEventHandler<VpnStatistics> StatisticsChanged;

        Task<IVpnStatus> StartVpn(IVirtualLocation location);

        Task StopVpn();
    }
}
