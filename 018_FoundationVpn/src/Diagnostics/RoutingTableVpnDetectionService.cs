/*
 * Finds network interfaces that currently carry a VPN-style split default route by reading the
 * IPv4 routing table. Routes whose destination matches either half-address prefix from
 * TunnelRoutingService are reduced to distinct interface indices. Each index is then looked up in
 * the interface catalog and kept only if the interface is up.
 */
using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;
using Foundation.Vpn.Networking;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Foundation.Vpn.Diagnostics
{
    internal sealed class RoutingTableVpnDetectionService(INetworkInterfaceCatalog networkInterfaceCatalog) : IConnectedVpnDetectionService
    {
        private readonly INetworkInterfaceCatalog _networkInterfaceCatalog = networkInterfaceCatalog.NotNull();

        public IEnumerable<NetworkInterface> EnumerateConnectedVpnProducts()
        {
            // Distinct makes an interface that owns both half routes yield once; because the
            // method is an iterator, the table is read only when the result is enumerated.
            var networkInterfaceIndices = RoutingTable.EnumIPForwardTable(AddressFamily.InterNetwork)
                .Where(row => row.DestinationPrefix == TunnelRoutingService.FirstHalfAddresses
                            || row.DestinationPrefix == TunnelRoutingService.SecondHalfAddresses)
                .Select(row => row.InterfaceIndex)
                .Distinct();

            foreach (var networkInterfaceIndex in networkInterfaceIndices)
            {
                var networkInterface = default(NetworkInterface);

                // Indices missing from the catalog, or interfaces that are not up, are skipped
                // silently.
                if (_networkInterfaceCatalog.TryGetNetworkInterface(networkInterfaceIndex, ref networkInterface)
                    && networkInterface.IsUp())
                {
                    yield return networkInterface;
                }
            }
        }
    }
}
