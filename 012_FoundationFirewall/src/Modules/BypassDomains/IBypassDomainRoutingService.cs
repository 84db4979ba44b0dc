/*
 * Adds bypass routes for a domain's addresses, replaces the set of bypassed domains, and removes
 * all such routes.
 */
namespace Foundation.Firewall.Modules.BypassDomains
{
    using System.Collections.Generic;
    using System.Net;

    internal interface IBypassDomainRoutingService
    {
        bool TryAddBypassRoutes(string domain, IEnumerable<IPAddress> addresses);

        void InvalidateDomains(IEnumerable<string> newDomainsToBypass);

        void CleanAllRoutes();
    }
}
