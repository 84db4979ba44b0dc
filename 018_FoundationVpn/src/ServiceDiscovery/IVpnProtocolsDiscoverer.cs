/*
 * Contract for discovering available VPN protocols: QueryVpnProtocols fetches the configuration
 * asynchronously and cancellably, while VpnProtocolsChanged delivers configurations wrapped in
 * ValueEventArgs.
 */
using System;
using System.Threading;
using Foundation.Common;
using System.Threading.Tasks;
using Foundation.Vpn.ServiceDiscovery.VpnProtocols;

namespace Foundation.Vpn.ServiceDiscovery
{
    public interface IVpnProtocolsDiscoverer
    {
        event EventHandler<ValueEventArgs<VpnProtocolsConfiguration>> VpnProtocolsChanged;

        Task<VpnProtocolsConfiguration> QueryVpnProtocols(CancellationToken cancellationToken);
    }
}
