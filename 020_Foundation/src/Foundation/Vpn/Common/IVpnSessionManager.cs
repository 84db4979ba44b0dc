/*
 * Starts, restarts and ends VPN sessions, and every call takes report properties.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Vpn.Common
{
    public interface IVpnSessionManager
    {
        IEnumerable<string> SupportedProtocols { get; }

        /// <summary>
        /// Only this call takes a protocol name, which is a string that may come from
        /// SupportedProtocols.
        /// </summary>
        Task BeginSession(string protocol, VpnLocation virtualLocation, ConnectionReportProperties reportProperties);
        /// <summary>
        /// Takes only a new location and no protocol.
        /// </summary>
        Task RestartSession(VpnLocation virtualLocation, ConnectionReportProperties reportProperties);
        Task EndSession(ConnectionReportProperties reportProperties);
    }
}
