/*
 * Supplies firewall filtering rules that block UDP traffic to remote port 53 and allow every
 * reserved private network, but only while traffic is diverted and the module's Enabled property
 * is true. OnInitialize subscribes to the network-state and properties change events, and
 * OnCleanup removes both subscriptions. Either event rebuilds FilteringRules and then asks Context
 * to update its rules. When either condition is false, the rule set is empty.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.Firewall.Rules;
using Foundation.Vpn.Common;
using Foundation.Vpn.Networking;
using NLog;

namespace Foundation.Firewall.Modules.PreventIPLeak
{
    internal sealed class PreventIPLeakFirewallModule : FirewallModuleBase
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        [NotNull]
        private readonly INetworkStateAwareness _networkStateAwareness;

        /// <summary>
        /// Starts false, so no rules are produced until a traffic-diverted event reports true.
        /// </summary>
        private bool _isTrafficDiverted;

        [NotNull]
        private readonly IPreventIPLeakFirewallModulePropertiesInternal _moduleProperties;

        public PreventIPLeakFirewallModule(
            [NotNull] IPreventIPLeakFirewallModulePropertiesInternal moduleProperties,
            [NotNull] INetworkStateAwareness networkStateAwareness)
        {
            _networkStateAwareness = networkStateAwareness.NotNull(nameof(networkStateAwareness));
            _moduleProperties = moduleProperties.NotNull(nameof(moduleProperties));
        }

        public override FirewallModulePriority Priority => FirewallModulePriority.Feature;

        [NotNull]
        private IPreventIPLeakFirewallModulePropertiesInternal ModuleProperties
        {
            get { return _moduleProperties; }
        }

        protected override void OnInitialize()
        {
            Logger.Trace("OnInitialize");
            _networkStateAwareness.IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;
            ModuleProperties.EnabledChanged += HandlePreventIPLeakChanged;
        }

        protected override void OnCleanup()
        {
            Logger.Trace("OnCleanup");
            _networkStateAwareness.IsTrafficDivertedChanged -= OnIsTrafficDivertedChanged;
            ModuleProperties.EnabledChanged -= HandlePreventIPLeakChanged;
        }

        private void OnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
        {
            Logger.Trace("OnIsTrafficDivertedChanged");
            _isTrafficDiverted = e.Value;
            UpdateRules();
        }

        private void HandlePreventIPLeakChanged(object sender, ValueEventArgs<bool> e)
        {
            Logger.Trace("HandlePreventIPLeakChanged");
            // The event value is ignored; UpdateRules re-reads ModuleProperties.Enabled, which may
            // reflect a quirk override instead of the stored flag.
            UpdateRules();
        }

        private void UpdateRules()
        {
            // Both conditions must hold; for example, diverted true but Enabled false gives an
            // empty array, which replaces any earlier rules.
            FilteringRules =
                _isTrafficDiverted && ModuleProperties.Enabled
                    ? ComputeRules()
                    : new FilteringRule[0];

            // Called after FilteringRules is replaced in both branches, including the empty one.
            Context.UpdateRules();
        }

        private IReadOnlyCollection<FilteringRule> ComputeRules()
        {
            var rules = new List<FilteringRule>();

            // No address family is set on this rule, so it is built with only protocol UDP, remote
            // port 53 and the block flag.
            var blockIPv6DNSRule = Context.CreateFilteringRule("Block IPv6 DNS")
                .WithProtocol(ProtocolType.Udp)
                .WithRemotePort(53)
                .WithFilteringFlags(FilteringFlags.Block)
                .Build();

            rules.Add(blockIPv6DNSRule);

            // Adds one allow rule per reserved private network, each scoped to that network's
            // address family and prefix.
            foreach (var privateNetwork in ReservedNetworks.PrivateNetworks)
            {
                var privateRule = Context.CreateFilteringRule($"Whitelist '{privateNetwork}', allow unlimited outbound")
                    .WithAddressFamily(privateNetwork.AddressFamily)
                    .WithRemoteIPNetworkPrefix(privateNetwork)
                    .WithFilteringFlags(FilteringFlags.Allow)
                    .Build();

                rules.Add(privateRule);
            }

            return rules;
        }
    }
}
