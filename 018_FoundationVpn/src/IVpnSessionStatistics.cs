/*
 * Gives the current session's connection counters, with an event that passes the new counters.
 */
using Foundation.Common;

namespace Foundation.Vpn
{
	public interface IVpnSessionStatistics
	{
		event ValueEventHandler<VpnConnectionCounters> CountersChanged;
		VpnConnectionCounters Counters { get; }
	}
}
