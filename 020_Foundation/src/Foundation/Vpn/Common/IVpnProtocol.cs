/*
 * Defines a named VPN protocol that works in two steps: CreateConnectionAttemptAsync builds an
 * attempt from options, report properties and the chosen adapters.
 */
using Foundation.Common.Networking;
using Foundation.Common.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.Common
{
    public interface IVpnProtocol
    {
        string Name { get; }

        /// <summary>
        /// ConnectAsync then takes that attempt, sends log entries to the consumer and observes the
        /// cancellation token.
        /// </summary>
        Task<IVpnConnection> ConnectAsync(IVpnConnectionAttemptInfo connectionAttemptInfo, IVpnConnectionLogConsumer connectionLogConsumer, CancellationToken cancellationToken);

        Task<IVpnConnectionAttemptInfo> CreateConnectionAttemptAsync(VpnOptions options, ConnectionReportProperties reportProperties, IEnumerable<NetworkAdapter> adaptersToUse);

        Task<IReadOnlyCollection<NetworkAdapter>> GetSupportedNetworkAdaptersAsync();
    }
}
