/*
 * Contract returning network interfaces that count as connected VPN products.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Foundation.Vpn.Diagnostics
{
    public interface IAnotherVpnDetectionService
    {
        IEnumerable<NetworkInterface> EnumerateConnectedVpnProducts();
    }
}
