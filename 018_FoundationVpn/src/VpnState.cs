/*
 * Connection states; Disconnected comes first, so it is the zero default.
 */
using NLog;

namespace Foundation.Vpn
{
	public enum VpnState
	{
		Disconnected,
		Connecting,
		Canceling,
		Connected,
		Disconnecting,
	}
}
