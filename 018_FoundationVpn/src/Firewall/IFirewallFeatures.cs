/*
 * Declares settable firewall switches for IP leak prevention, a kill switch, and a collection of
 * bypassed process names.
 */
using System.Collections.Generic;

namespace Foundation.Vpn.Firewall
{
    public interface IFirewallFeatures
    {
        bool PreventIpLeak { get; set; }

        bool KillSwitch { get; set; }

        IReadOnlyCollection<string> BypassProcesses { get; set; }
    }
}
