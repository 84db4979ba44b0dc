/*
 * Blocks traffic when a VPN connection breaks, by keeping a shared BlockFilterState flag and
 * turning it into firewall rules. VPN session events and the Enabled property drive the flag. A
 * broken connection sets it when the switch is enabled and WasConnected is true. A new or
 * restarted session, switching the feature off, or WasConnected turning false clears it. Every
 * change of the flag that raises ValueChanged ends in HandleBlockFilterStateChanged, the only
 * place in this class that rebuilds FilteringRules and asks Context to apply them. OnInitialize
 * and OnCleanup attach and detach the same handlers, so the module reacts only between those two
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Firewall.Rules;
using Foundation.Vpn;
using Foundation.Vpn.Sdk.IoC;
using NLog;

namespace Foundation.Firewall.Modules.KillSwitch
{
    /// <summary>
    /// Module implementing VPN kill switch.
    /// </summary>
    internal sealed class KillSwitchFirewallModule : FirewallModuleBase
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IVpnSessionEvents _vpnSessionEvents;
        private readonly IKillSwitchFirewallModulePropertiesInternal _moduleProperties;
        /// <summary>
        /// This class reads the WasConnected flag but never writes it; its changes arrive through
        /// ValueChanged and are handled in HandleWasConnectedChanged.
        /// </summary>
        private readonly IValuable<Bool> _wasConnected;
        /// <summary>
        /// This flag says whether the fallback block rules should be in force. The handlers below
        /// write it, and each resulting ValueChanged is turned into rules by
        /// HandleBlockFilterStateChanged.
        /// </summary>
        private readonly IValuable<Bool> _blockFilterState;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="moduleProperties">Module properties</param>
        /// <param name="wasConnectedProvider">Value provider controlling the initial connected state</param>
        /// <param name="blockFilterStateProvider">Value provider controlling the initial block filter state</param>
        /// <param name="vpnSessionEvents">VPN session events</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public KillSwitchFirewallModule(IKillSwitchFirewallModulePropertiesInternal moduleProperties, [Key("WasConnected")] IValueProvider<Bool> wasConnectedProvider, [Key("BlockFilterState")] IValueProvider<Bool> blockFilterStateProvider, IVpnSessionEvents vpnSessionEvents)
        {
            _vpnSessionEvents = Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));
            _moduleProperties = Check.NotNull(moduleProperties, nameof(moduleProperties));

            // The providers are checked but not stored; they serve only to fetch the valuables
            // below.
            Check.NotNull(wasConnectedProvider, nameof(wasConnectedProvider));
            Check.NotNull(blockFilterStateProvider, nameof(blockFilterStateProvider));

            // Only the valuables are kept, and every handler reads and writes these shared
            // objects.
            blockFilterStateProvider.TryGetValuable(out _blockFilterState);
            wasConnectedProvider.TryGetValuable(out _wasConnected);
        }

        /// <inheritdoc/>
        public override FirewallModulePriority Priority
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return FirewallModulePriority.Feature;
            }
        }

        private IKillSwitchFirewallModulePropertiesInternal ModuleProperties
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _moduleProperties;
            }
        }

        private IValuable<Bool> WasConnected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _wasConnected;
            }
        }

        private IValuable<Bool> BlockFilterState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _blockFilterState;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialize()
        {
            Logger.Trace("Init");

            // Both a new and a restarted session go through HandleConnected, so either one lifts
            // the block.
            _vpnSessionEvents.SessionStarted += HandleConnected;
            _vpnSessionEvents.SessionRestarted += HandleConnected;
            _vpnSessionEvents.ConnectionBroken += HandleBroken;

            ModuleProperties.EnabledChanged += HandleKillSwitchEnabledChanged;

            BlockFilterState.ValueChanged += HandleBlockFilterStateChanged;
            WasConnected.ValueChanged += HandleWasConnectedChanged;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCleanup()
        {
            Logger.Trace("Cleanup");

            // This detaches exactly the handlers OnInitialize added; a handler left attached would
            // keep firing after cleanup.
            _vpnSessionEvents.SessionStarted -= HandleConnected;
            _vpnSessionEvents.SessionRestarted -= HandleConnected;
            _vpnSessionEvents.ConnectionBroken -= HandleBroken;

            ModuleProperties.EnabledChanged -= HandleKillSwitchEnabledChanged;

            BlockFilterState.ValueChanged -= HandleBlockFilterStateChanged;
            WasConnected.ValueChanged -= HandleWasConnectedChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleConnected(object sender, ValueEventArgs<IVpnConnectionInfo> e)
        {
            Logger.Trace("HandleConnected");

            // The block is cleared only when the switch is on and the flag is currently set. For
            // example, with Enabled true and the flag true, the flag is set to false, and
            // HandleBlockFilterStateChanged then assigns an empty rule set.
            if (ModuleProperties.Enabled && BlockFilterState.Value)
            {
                Logger.Info(CultureInfo.InvariantCulture, "Connected. {0}. Disabling (removing) fallback block filter.", "HandleConnected");
                BlockFilterState.Value = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleBroken(object sender, EventArgs e)
        {
            Logger.Trace("HandleBroken");

            // A break blocks only if a connection had been up and the feature is enabled. For
            // example, a break with WasConnected false leaves traffic untouched.
            if (ModuleProperties.Enabled && WasConnected.Value)
            {
                Logger.Info(CultureInfo.InvariantCulture, "Disconnected. {0}. Enabling (adding) fallback block filter.", "HandleBroken");
                BlockFilterState.Value = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleKillSwitchEnabledChanged(object sender, ValueEventArgs<Boolean> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}/{1} {2}", "HandleKillSwitchEnabledChanged", "OnKillSwitchEnabledChanged", e.Value);

            var newValue = e.Value;

            // Only a switch to false is acted on: it clears an active block, which in turn empties
            // the rules through HandleBlockFilterStateChanged. Turning the switch on sets nothing
            // here.
            if (BlockFilterState.Value && !newValue)
            {
                BlockFilterState.Value = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleBlockFilterStateChanged(object sender, ValueEventArgs<Bool> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}/{1} {2}", "HandleBlockFilterStateChanged", "OnKillSwitchStateChanged", e.Value);

            // Enabled is checked again here, so a true flag while the switch is off yields an
            // empty array and this module contributes no rules. Otherwise the full block set is
            // built fresh on each change.
            FilteringRules = ModuleProperties.Enabled && BlockFilterState.Value ? CreateFilteringRules() : new FilteringRule[0];

            // The new set is handed to the firewall through Context.UpdateRules after
            // FilteringRules is assigned, so the update sees the current rules.
            UpdateRules();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleWasConnectedChanged(object sender, ValueEventArgs<Bool> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}/{1} {2}", "HandleWasConnectedChanged", "OnKillSwitchStateChanged", e.Value);

            var value = e.Value;

            // If WasConnected drops to false while a block is active and the switch is on, the
            // block is lifted. For example, with Enabled true, the flag true and a new value of
            // false, BlockFilterState becomes false and the rules are emptied.
            if (ModuleProperties.Enabled && BlockFilterState.Value && !value)
            {
                BlockFilterState.Value = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRules()
        {
            Context.UpdateRules();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IReadOnlyCollection<FilteringRule> CreateFilteringRules()
        {
            // Rules go into the list in this order: the three protocol blocks, then one allow rule
            // per private network prefix, then a catch-all block as the last entry.
            var rules = new List<FilteringRule>();

            // Block ICMP.
            var blockIcmp = Context.CreateFilteringRule("Block ICMP")
                .WithProtocol(ProtocolType.Icmp)
                .WithFilteringFlags(FilteringFlags.Block | FilteringFlags.FilterAsIPPackets)
                .Build();

            var blockIcmpv6 = Context.CreateFilteringRule("Block ICMPv6")
                .WithProtocol(ProtocolType.IcmpV6)
                .WithFilteringFlags(FilteringFlags.Block | FilteringFlags.FilterAsIPPackets)
                .Build();

            // Block DNS.
            var blockDns = Context.CreateFilteringRule("Block UDP DNS")
                .WithProtocol(ProtocolType.Udp)
                .WithRemotePort(53)
                .WithFilteringFlags(FilteringFlags.Block)
                .Build();

            rules.Add(blockIcmp);
            rules.Add(blockIcmpv6);
            rules.Add(blockDns);

            // Allow local subnets.
            foreach (var prefix in ReservedNetworks.PrivateNetworks)
            {
                // Each rule takes its address family from its prefix, so IPv4 and IPv6 private
                // ranges each get a rule of their own family. The prefix's text goes into the rule
                // name.
                var allowLocalSubnet = Context.CreateFilteringRule(string.Format("Allow subnet {0}", prefix))
                    .WithAddressFamily(prefix.AddressFamily)
                    .WithRemoteIPNetworkPrefix(prefix)
                    .WithFilteringFlags(FilteringFlags.Allow)
                    .Build();
                rules.Add(allowLocalSubnet);
            }

            // Block everything else.
            var block = Context.CreateFilteringRule("Block all")
                .WithFilteringFlags(FilteringFlags.Block)
                .Build();
            // Added after the allow rules, so the list ends with the rule that has no protocol,
            // port or address set.
            rules.Add(block);

            // The List is returned through the read-only collection interface that FilteringRules
            // is assigned from.
            return rules;
        }
    }
}
