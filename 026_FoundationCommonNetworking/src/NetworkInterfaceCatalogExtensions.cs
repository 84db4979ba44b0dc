using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.NetworkInformation;
using Foundation.Networking;

namespace Foundation.Common.Networking
{
    #nullable enable
    public static class NetworkInterfaceCatalogExtensions
    {
        /// <summary>
        /// Finds the listed network interface that has the given interface index.
        /// </summary>
        public static bool TryGetNetworkInterface(this INetworkInterfaceCatalog catalog, NetworkInterfaceIndex index, [NotNullWhen(true)] out NetworkInterface? networkInterface)
        {
            networkInterface = catalog.GetAllNetworkInterfaces().FirstOrDefault(x => x.Match(index));
            return networkInterface != null;
        }
    }
}
