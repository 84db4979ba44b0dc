/*
 * Supplies a sequence of NetworkInterface objects through a single method, which callers can use
 * in place of enumerating interfaces directly.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
namespace Foundation.Common.Networking
{
    public interface INetworkInterfaceCatalog
    {
        IEnumerable<NetworkInterface> GetAllNetworkInterfaces();
    }
}
