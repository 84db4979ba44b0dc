/*
 * Enumerates the network interfaces it identifies as VPN products.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Foundation.Vpn.Diagnostics
{
    public interface IVpnDetectionService
    {
        IEnumerable<NetworkInterface> EnumerateVpnProducts();
    }
}
