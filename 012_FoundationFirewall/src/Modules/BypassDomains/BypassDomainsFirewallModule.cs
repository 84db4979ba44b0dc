/*
 * Turns DNS answers seen on UDP traffic into per-domain bypass routes, and installs firewall
 * filtering rules for inbound UDP from remote port 53 while traffic is diverted. UDP packets from
 * remote port 53 are parsed as DNS responses, and their answers go to the routing service grouped
 * by domain. Changes to the bypass list invalidate the routing service's domains and rebuild the
 * rules. Changes to the diversion state also rebuild the rules, and clear all routes when
 * diversion stops. OnInitialize subscribes the handlers, and OnCleanup unsubscribes them in
 * reverse order and then removes every route.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using JetBrains.Annotations;

using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.Networking;
using Foundation.Common.Networking.DomainName;
using Foundation.Firewall.Events;
using Foundation.Firewall.Modules.PreventIPLeak;
using Foundation.Firewall.Rules;
using Foundation.Vpn.Common;
using Foundation.Vpn.Networking;
using INetworkAdapterInfoService = Foundation.Vpn.Networking.INetworkAdapterInfoService;

using NLog;




namespace Foundation.Firewall.Modules.BypassDomains
{
    /// <summary>
    /// Holds no mutable state of its own apart from the inherited FilteringRules, which only the
    /// two change handlers reassign.
    /// </summary>
    internal sealed class BypassDomainsFirewallModule : FirewallModuleBase
    {
        private readonly INetworkAdapterInfoService _networkAdapterInfoService;
        private readonly INetworkStateAwareness _networkStateAwareness;
        private readonly IPreventIPLeakFirewallModuleProperties _preventIPLeakFirewallModuleProperties;
        private readonly INetworkInterfaceCatalog _networkInterfaceCatalog;
        private readonly IBypassDomainsSettings _settings;
        private readonly IDnsPacketParser _dnsPacketParser;
        private readonly IBypassDomainRoutingService _bypassDomainRoutingService;
        private readonly IDnsCacheService _dnsCacheService;




        /// <summary>
        /// Each of the eight dependencies goes through Check.NotNull with its parameter name before
        /// any field is assigned.
        /// </summary>
        [Pure]
        public BypassDomainsFirewallModule(
            INetworkAdapterInfoService networkAdapterInfoService,
            INetworkStateAwareness networkStateAwareness,
            IPreventIPLeakFirewallModuleProperties preventIPLeakFirewallModuleProperties,
            INetworkInterfaceCatalog networkInterfaceCatalog,
            IBypassDomainsSettings settings,
            IDnsPacketParser dnsPacketParser,
            IBypassDomainRoutingService bypassDomainRoutingService,
            IDnsCacheService dnsCacheService)
        {
            _ = Check.NotNull(networkAdapterInfoService, nameof(networkAdapterInfoService));
            _ = Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            _ = Check.NotNull(preventIPLeakFirewallModuleProperties, nameof(preventIPLeakFirewallModuleProperties));
            _ = Check.NotNull(networkInterfaceCatalog, nameof(networkInterfaceCatalog));
            _ = Check.NotNull(settings, nameof(settings));
            _ = Check.NotNull(dnsPacketParser, nameof(dnsPacketParser));
            _ = Check.NotNull(bypassDomainRoutingService, nameof(bypassDomainRoutingService));
            _ = Check.NotNull(dnsCacheService, nameof(dnsCacheService));

            this._networkAdapterInfoService = networkAdapterInfoService;
            this._networkStateAwareness = networkStateAwareness;
            this._preventIPLeakFirewallModuleProperties = preventIPLeakFirewallModuleProperties;
            this._networkInterfaceCatalog = networkInterfaceCatalog;
            this._settings = settings;
            this._dnsPacketParser = dnsPacketParser;
            this._bypassDomainRoutingService = bypassDomainRoutingService;
            this._dnsCacheService = dnsCacheService;
        }




        /// <summary>
        /// Reports the Feature priority to the firewall.
        /// </summary>
        public override FirewallModulePriority Priority
        {
            [Pure]
            get { return FirewallModulePriority.Feature; }
        }




        /// <summary>
        /// The bypass list is handed to the routing service once here, after subscribing.
        /// FilteringRules is not built here, so rules appear only after a settings or diversion
        /// change.
        /// </summary>
        [Pure]
        protected override void OnInitialize()
        {
            this._settings.DomainsToBypassChanged += this.OnSettingsDomainsToBypassChanged;
            Context.UdpEvents.Receive += this.OnUdpReceive;
            this._networkStateAwareness.IsTrafficDivertedChanged += this.OnIsTrafficDivertedChanged;

            this._bypassDomainRoutingService.InvalidateDomains(this._settings.DomainsToBypass);
        }




        /// <summary>
        /// Handlers are detached before CleanAllRoutes, so no DNS answer or change event can add
        /// routes after they are cleared.
        /// </summary>
        [Pure]
        protected override void OnCleanup()
        {
            this._networkStateAwareness.IsTrafficDivertedChanged -= this.OnIsTrafficDivertedChanged;
            Context.UdpEvents.Receive -= this.OnUdpReceive;
            this._settings.DomainsToBypassChanged -= this.OnSettingsDomainsToBypassChanged;

            this._bypassDomainRoutingService.CleanAllRoutes();
        }




        [Pure]
        private void OnUdpReceive(object? _, ValueEventArgs<IUdpDataEventParameters> e)
        {
            IUdpDataEventParameters udp = e.Value;
            // Only the remote port is checked, so any UDP datagram from port 53 is parsed.
            // Datagrams from any other port are ignored without parsing.
            if (udp.RemoteEndPoint.Port == 53)
            {
                // DNS
                try
                {
                    // InvalidDataException from the parser is swallowed below. Any other exception
                    // from parsing or processing reaches the event source.
                    DnsResponse response = this._dnsPacketParser.ParseResponse(udp.Data.Span);
                    this.ProcessDnsResponse(response);
                }
                catch (InvalidDataException)
                {
                    // okay, not a DNS response ¯\_(ツ)_/¯
                }
            }
        }




        [Pure]
        private void ProcessDnsResponse(DnsResponse response)
        {
            foreach (IGrouping<string, IPAddress> domainGroup in
                response.Answers.GroupBy(static answer => answer.Domain, static answer => answer.Address,
                    StringComparer.OrdinalIgnoreCase))
            {
                this._bypassDomainRoutingService.TryAddBypassRoutes(domainGroup.Key, domainGroup);
            }
        }




        [Pure]
        private void OnIsTrafficDivertedChanged(object? _, ValueEventArgs<bool> e)
        {
            // When diversion turns off, routes are removed first. The rebuilt rule set is then
            // empty, because CreateFilteringRules requires IsTrafficDiverted.
            if (!e.Value)
            {
                // "Traffic no longer diverted".
                this._bypassDomainRoutingService.CleanAllRoutes();
            }

            // ToArray runs the iterator now, so the rules reflect the current state rather than
            // being evaluated lazily when Context reads them.
            this.FilteringRules = this.CreateFilteringRules().ToArray();
            this.Context.UpdateRules();
        }




        /// <summary>
        /// Yields nothing unless traffic is diverted and at least one bypass domain is configured.
        /// With IP-leak prevention enabled, rules are built per tunnel-adapter address, and none at
        /// all if that adapter is not in the catalog. Otherwise a single rule without a local
        /// address is yielded.
        /// </summary>
        [Pure]
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Local")]
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        private IEnumerable<FilteringRule> CreateFilteringRules()
        {
            if (this._networkStateAwareness.IsTrafficDiverted &&
                this._settings.DomainsToBypass.Any())
            {
                if (this._preventIPLeakFirewallModuleProperties.Enabled)
                {
                    if (this._networkInterfaceCatalog.TryGetNetworkInterface(this._networkAdapterInfoService.TunnelAdapterInterfaceIndex, out NetworkInterface? networkInterface))
                    {
                        // Addresses for which IsAny is true are skipped. A tunnel adapter with one
                        // IPv4 and one IPv6 address gives two rules, named ".../InterNetwork" and
                        // ".../InterNetworkV6", each bound to its own local address.
                        foreach (IPAddress localAddress in networkInterface.GetIpAddresses().Where(static x => !x.IsAny()).Select(static x => x.Address))
                        {
                            yield return this.Context.CreateFilteringRule(
                                                 $"Bypass domain, UDP/53/In/{localAddress.AddressFamily}")
                                             .WithFilteringFlags(FilteringFlags.Filter)
                                             .WithProtocol(ProtocolType.Udp)
                                             .WithRemotePort(53)
                                             .WithDirection(FilteringRuleDirection.In)
                                             .WithAddressFamily(localAddress.AddressFamily)
                                             .WithLocalIPAddress(localAddress)
                                             .Build();
                        }
                    }
                }
                else
                {
                    yield return this.Context.CreateFilteringRule("Bypass domain, UDP/53/In")
                                     .WithFilteringFlags(FilteringFlags.Filter)
                                     .WithProtocol(ProtocolType.Udp)
                                     .WithRemotePort(53)
                                     .WithDirection(FilteringRuleDirection.In)
                                     .Build();
                }
            }
        }




        [Pure]
        private void OnSettingsDomainsToBypassChanged(object? _, EventArgs __)
        {
            // The DNS cache is cleared only while diverted. Later lookups then produce DNS
            // responses that OnUdpReceive can see for the new list.
            if (this._networkStateAwareness.IsTrafficDiverted)
            {
                this._dnsCacheService.ClearCache();
            }
            // Rules are rebuilt because an empty or non-empty list decides whether any rule
            // exists.
            this._bypassDomainRoutingService.InvalidateDomains(this._settings.DomainsToBypass);

            this.FilteringRules = this.CreateFilteringRules().ToArray();
            this.Context.UpdateRules();
        }
    }
}
