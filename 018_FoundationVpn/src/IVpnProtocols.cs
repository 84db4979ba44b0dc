/*
 * Gives the supported protocol names, and the actual ones ordered by priority, both
 * asynchronously.
 */
using System.Collections.Generic;
using NLog;
using System.Threading.Tasks;

namespace Foundation.Vpn
{
	public interface IVpnProtocols
	{
		Task<IEnumerable<string>> GetSupportedProtocolsAsync();
		Task<IEnumerable<string>> GetActualProtocolsByPriorityAsync();
	}
}
