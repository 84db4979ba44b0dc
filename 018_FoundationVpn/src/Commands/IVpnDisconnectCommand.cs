/*
 * Disconnects asynchronously, given the reason for the request.
 */
using System.Threading.Tasks;

namespace Foundation.Vpn.Commands
{
	using Foundation.Common;

	public interface IVpnDisconnectCommand
	{
		Task DisconnectAsync(Reason reason);
	}
}
