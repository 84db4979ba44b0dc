using System.Linq;
using System.Net.NetworkInformation;
using Foundation.Common.Networking;
using Foundation.Networking;

namespace Foundation.Vpn.Reporting
{
    internal static class NetworkInterfaceCatalogExtensions
    {
        /// <summary>
        /// Finds the interface that carries the IPv4 default route; false when there is none.
        /// </summary>
        public static bool TryGetCurrentPrimaryNetworkInterface(this INetworkInterfaceCatalog catalog, out NetworkInterface networkInterface)
        {
            networkInterface = null;
            if (!NetworkExtension.TryGetPrimaryNetworkInterfaceIndex(out var primaryIndex))
            {
                return false;
            }

            networkInterface = catalog.GetAllNetworkInterfaces().FirstOrDefault(i => i.TryGetIndex(out var index) && index == primaryIndex);
            return networkInterface != null;
        }
    }
}
