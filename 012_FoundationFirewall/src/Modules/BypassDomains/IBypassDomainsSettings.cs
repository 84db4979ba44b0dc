/*
 * Exposes the domains to bypass and raises an event when they change.
 */
namespace Foundation.Firewall.Modules.BypassDomains
{
    using System;
    using System.Collections.Generic;

    public interface IBypassDomainsSettings
    {
        event EventHandler DomainsToBypassChanged;

        IEnumerable<string> DomainsToBypass { get; }
    }
}
