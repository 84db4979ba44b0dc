/*
 * Gives the current VpnState, with an event that passes each new state.
 */
using Foundation.Common;
using NLog;

namespace Foundation.Vpn
{
	public interface IVpnStateInfo
	{
		event ValueEventHandler<VpnState> StateChanged;
		VpnState State { get; }
	}
}
