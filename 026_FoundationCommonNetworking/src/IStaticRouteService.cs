/*
 * Adds and deletes routes for a destination prefix through a gateway on a given interface. Both
 * methods report success as a bool, and adding also takes a metric.
 */
using System.Net;
namespace Foundation.Common.Networking
{
    public interface IStaticRouteService
    {
        bool AddRoute(IPNetworkPrefix destinationNetwork, IPAddress gateway, NetworkInterfaceIndex interfaceIndex, int metric);

        bool DeleteRoute(IPNetworkPrefix destinationNetwork, IPAddress gateway, NetworkInterfaceIndex interfaceIndex);
    }
}
