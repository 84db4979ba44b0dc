using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Foundation.Vpn.Diagnostics
{
    /// <summary>
    /// Provides the default implementation of <see cref="IVpnDetectionService"/>.
    /// </summary>
    public sealed class VpnDetectionService : IVpnDetectionService
    {
        /// <summary>
        /// Source of all adapters; detection here looks only at adapter type, not at routes.
        /// </summary>
        private readonly INetworkInterfaceCatalog _networkInterfaceCatalog;

        /// <summary>
        /// Initializes a new instance of the <see cref="VpnDetectionService"/> class.
        /// </summary>
        /// <param name="networkInterfaceCatalog">The network interface catalog.</param>
        public VpnDetectionService(INetworkInterfaceCatalog networkInterfaceCatalog)
        {
            _networkInterfaceCatalog = networkInterfaceCatalog.NotNull();
        }

        /// <inheritdoc />
        public IEnumerable<NetworkInterface> EnumerateVpnProducts()
        {
            // Every tunnel adapter counts, whether up or down and including this client's own, so
            // the result can be wider than the routing-table check.
            return _networkInterfaceCatalog.GetAllNetworkInterfaces().Where(i => i.IsTunnel());
        }
    }
}
