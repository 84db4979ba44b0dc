/*
 * Kill-switch module settings: one public on/off flag, plus an internal interface that declares an
 * event for when it changes.
 */
using Foundation.Common;

namespace Foundation.Firewall.Modules.KillSwitch
{
    public interface IKillSwitchFirewallModuleProperties
    {
        bool Enabled { get; set; }
    }

    internal interface IKillSwitchFirewallModulePropertiesInternal : IKillSwitchFirewallModuleProperties
    {
        event ValueEventHandler<bool> EnabledChanged;
    }    
}
