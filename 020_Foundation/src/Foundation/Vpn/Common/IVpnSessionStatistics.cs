/*
 * Exposes the current connection counters and an event that carries their new value.
 */
using Foundation.Common;

namespace Foundation.Vpn.Common
{
    public interface IVpnSessionStatistics
    {
        event ValueEventHandler<VpnConnectionCounters> CountersChanged;

        VpnConnectionCounters Counters { get; }
    }
}
