/*
 * Adds or deletes a bypass route for a single destination IP address.
 */
namespace Foundation.Firewall.Modules.BypassDomains
{
    using System.Net;

    internal interface IBypassRouteService
    {
        bool AddBypassRoute(IPAddress destination);

        bool DeleteBypassRoute(IPAddress destination);
    }
}
