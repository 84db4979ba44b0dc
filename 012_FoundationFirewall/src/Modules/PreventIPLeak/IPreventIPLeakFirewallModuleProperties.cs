/*
 * IP-leak-prevention module settings: one public on/off flag, plus an internal interface that
 * declares an event for its changes.
 */
using Foundation.Common;

namespace Foundation.Firewall.Modules.PreventIPLeak
{
    public interface IPreventIPLeakFirewallModuleProperties
    {
        bool Enabled { get; set; }
    }

    internal interface IPreventIPLeakFirewallModulePropertiesInternal : IPreventIPLeakFirewallModuleProperties
    {
        event ValueEventHandler<bool> EnabledChanged;
    }    
}
