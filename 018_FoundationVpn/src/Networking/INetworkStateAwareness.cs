/*
 * Reports whether traffic is diverted, and raises an event that passes the new flag.
 */
using Foundation.Common;

namespace Foundation.Vpn.Networking
{
	public interface INetworkStateAwareness
	{
		event ValueEventHandler<bool> IsTrafficDivertedChanged;
		bool IsTrafficDiverted { get; }
	}
}
