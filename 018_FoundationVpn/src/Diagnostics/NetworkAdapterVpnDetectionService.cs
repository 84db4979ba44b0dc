/*
 * Detects other VPN products by taking every network interface from the catalog and keeping those
 * that are both up and tunnel interfaces. The catalog is injected and must not be null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;

namespace Foundation.Vpn.Diagnostics
{
    [UsedImplicitly]
    internal sealed class NetworkAdapterVpnDetectionService : IAnotherVpnDetectionService
    {
        private readonly INetworkInterfaceCatalog _catalog;

        public NetworkAdapterVpnDetectionService(INetworkInterfaceCatalog networkInterfaceCatalog)
        {
            Check.NotNull(networkInterfaceCatalog, nameof(networkInterfaceCatalog));
            
            _catalog = networkInterfaceCatalog;
        }

        public IEnumerable<NetworkInterface> EnumerateConnectedVpnProducts()
        {
            // Only the predicate is deferred, so it runs each time the caller enumerates the
            // result. The interface list is fetched once, at call time.
            return _catalog.GetAllNetworkInterfaces().Where(
                i => i.IsUp() && i.IsTunnel());
        }
    }
}
