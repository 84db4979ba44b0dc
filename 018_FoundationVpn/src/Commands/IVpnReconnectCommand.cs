/*
 * Reconnects asynchronously for a given reason and returns a boolean result.
 */
using System.Threading.Tasks;

namespace Foundation.Vpn.Commands
{
	using Foundation.Common;

	public interface IVpnReconnectCommand
	{
		Task<bool> ReconnectAsync(Reason reason);
	}
}
