using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Vpn.Sdk.IoC;

namespace Foundation.Vpn.Firewall
{
    /// <summary>
    /// Describes settings for the firewall
    /// </summary>
    internal sealed class FirewallFeatures : IFirewallFeatures, INotifyPropertyChanged
    {
        /// <summary>
        /// A non-null value in this quirk overrides the stored settings: the flag getters below return
        /// it instead of the fields, so debug overrides win while they are set.
        /// </summary>
        private static readonly QuirkContainer KillswitchStatusOnReconnectIfProtocolChanges =
            Quirks.Instance["android-killswitchstatussetafterreconnectif-protocol-changes"];

        private bool _preventIpLeaks;

        /// <summary>
        /// Indicates whether the killswitch is currently enabled
        /// </summary>
        private bool _killswitch;

        /// <summary>
        /// The processes to bypass the VPN
        /// </summary>
        private IReadOnlyCollection<string> _bypassProcesses = new List<string>();

        /// <summary>
        /// Raised if any of the firewall settings has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private IValuable<Bool> BlockFilterState { get; }

        public FirewallFeatures(
            [Key("BlockFilterState")] IValueProvider<Bool> blockFilterState)
        {
            Check.NotNull(blockFilterState, nameof(blockFilterState));
            // Without a stored value the block filter state reads as false.
            BlockFilterState = blockFilterState.GetValuableOrDefault((Bool)false);
        }

        /// <summary>
        /// Indicates whether the OpenVpn traffic to the target servers should be blocked, even after disconnecting,
        /// so any VPN traffic of this PC is blocked exempt that to the target servers
        /// </summary>
        public bool PreventIpLeak
        {
            get
            {
                // While an override is present, this getter ignores _preventIpLeaks. The setter
                // still stores the value and raises PropertyChanged, but reads keep returning the
                // override until it is cleared.
                return (bool)(KillswitchStatusOnReconnectIfProtocolChanges.Get<Bool>()
                           .Value ?? (Bool)_preventIpLeaks);
            }
            set
            {
                // Compares against the stored field, not the overridden getter value, so an
                // assignment can raise a change even when the visible value stays the same.
                if (_preventIpLeaks == value)
                {
                    return;
                }

                _preventIpLeaks = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Indicates whether the not only OpenVpn traffic but any PC traffic should be blocked, if the VPN is disconnected
        /// but it is not planned to disconnect it permanently.
        /// </summary>
        public bool KillSwitch
        {
            get
            {
                // Reads the same override key as PreventIpLeak, so one override value drives both
                // flags.
                return (bool)(KillswitchStatusOnReconnectIfProtocolChanges.Get<Bool>().Value ?? (Bool)_killswitch);
            }
            set
            {
                if (_killswitch == value)
                {
                    return;
                }

                _killswitch = value;

                // If the kill switch is no longer required, no reason to prevent an IP leak
                if ((bool)BlockFilterState.Value && !value)
                {
                    BlockFilterState.Value = (Bool)false;
                }
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the processes that should bypass the VPN
        /// </summary>
        public IReadOnlyCollection<string> BypassProcesses
        {
            get
            {
                // The kill-switch override is a flag and does not apply to the stored list.
                return _bypassProcesses;
            }
            set
            {
                Check.NotNull(value, nameof(value));

                // A reference check first skips the sequence comparison when the same instance is
                // assigned again.
                if (Equals(_bypassProcesses, value))
                {
                    return;
                }

                // The comparison is order-sensitive: the same processes in another order count as
                // a change and replace the stored collection.
                if (value.SequenceEqual(_bypassProcesses))
                {
                    return;
                }

                _bypassProcesses = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Raises a PropertyChanged event
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
