/*
 * Starts a connection over a named protocol, optionally to a location code, and returns a boolean
 * result.
 */
using System.Threading.Tasks;

namespace Foundation.Vpn.Commands
{
	using Foundation.Common;

	public interface IVpnConnectCommand
	{
		Task<bool> ConnectAsync(string protocol, Reason reason);
		Task<bool> ConnectToAsync(string protocol, string locationCode, Reason reason);
	}
}
