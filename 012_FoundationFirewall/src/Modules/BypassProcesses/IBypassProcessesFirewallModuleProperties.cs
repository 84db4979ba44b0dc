/*
 * Settings for letting listed processes bypass the firewall: a public enabled flag and a list of
 * process strings, plus an internal interface that declares one change event per property.
 */
using System.Collections.Generic;
using Foundation.Common;

namespace Foundation.Firewall.Modules.BypassProcesses
{
    public interface IBypassProcessesFirewallModuleProperties
    {
        bool Enabled { get; set; }
        IReadOnlyCollection<string> BypassProcesses { get; set; }
    }

    internal interface IBypassProcessesFirewallModulePropertiesInternal : IBypassProcessesFirewallModuleProperties
    {
        event ValueEventHandler<bool> EnabledChanged;
        event ValueEventHandler<IReadOnlyCollection<string>> BypassProcessesChanged;
    }
}
