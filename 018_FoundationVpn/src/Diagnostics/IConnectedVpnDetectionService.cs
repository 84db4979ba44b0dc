/*
 * Enumerates the network interfaces it finds for connected VPN products.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Foundation.Vpn.Diagnostics
{
    public interface IConnectedVpnDetectionService
    {
        IEnumerable<NetworkInterface> EnumerateConnectedVpnProducts();
    }
}
