/*
 * Holds the on/off state for the kill switch firewall module and raises EnabledChanged when the
 * stored state changes. The value that Enabled reports can be overridden by a debugging quirk.
 */
using Foundation.Common;
using Foundation.Common.Debugging;
using Foundation.Vpn;

namespace Foundation.Firewall.Modules.KillSwitch
{
    public class DefaultKillSwitchFirewallModuleProperties
        : IKillSwitchFirewallModulePropertiesInternal
    {
        private static readonly QuirkContainer Quirks = ((QuirkContainer)Foundation.Common.Debugging.Quirks.Instance)[ConstantStore.Default];

        private bool _enabled;
        private event ValueEventHandler<bool> _enabledChanged;

        public event ValueEventHandler<bool> EnabledChanged
        {
            add { _enabledChanged += value; }
            remove { _enabledChanged -= value; }
        }

        public bool Enabled
        {
            // A non-null quirk value wins over the stored flag; only when the quirk yields null
            // does the getter fall back to _enabled.
            get => Quirks.Get<Bool>(ConstantStore.Get(ConstantStore.RequestProBlockIpLeakFirewall)).Value ?? _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;
                _enabledChanged.SafeEmit(this, value);
            }
        }
    }
}
