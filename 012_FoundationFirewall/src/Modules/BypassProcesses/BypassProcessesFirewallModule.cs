/*
 * Lets the named processes bypass the VPN. Each process name gets an allow filtering rule. While
 * traffic is diverted and the module is enabled, each name also gets binding rules that give its
 * sockets the primary adapter's local address. OnInitialize subscribes three handlers and builds
 * both rule sets. Each handler rebuilds the sets its change affects and then asks the context to
 * update rules, and OnCleanup removes the same three handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.Networking;
using Foundation.Firewall.Rules;
using Foundation.Vpn.Common;
using Foundation.Vpn.Networking;
using INetworkAdapterInfoService = Foundation.Vpn.Networking.INetworkAdapterInfoService;
using JetBrains.Annotations;
using NLog;

namespace Foundation.Firewall.Modules.BypassProcesses
{
    /// <summary>
    /// A firewall module implementation.
    /// </summary>
    internal sealed class BypassProcessesFirewallModule : FirewallModuleBase
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly INetworkStateAwareness _networkStateAwareness;
        private readonly INetworkInterfaceCatalog _networkInterfaceCatalog;
        /// <summary>
        /// Starts false and is written only by OnIsTrafficDivertedChanged, so binding rules stay
        /// empty until the diversion event reports true.
        /// </summary>
        private bool _isTrafficDiverted;
        private readonly IBypassProcessesFirewallModulePropertiesInternal _moduleProperties;
        private readonly INetworkAdapterInfoService _networkAdapterInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="BypassProcessesFirewallModule"/> class.
        /// </summary>
        /// <param name="moduleProperties">The module properties.</param>
        /// <param name="networkAdapterInfo">The network adapter information.</param>
        /// <param name="networkStateAwareness">The network state awareness.</param>
        /// <param name="networkInterfaceCatalog">The network interface catalog.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BypassProcessesFirewallModule([NotNull] IBypassProcessesFirewallModulePropertiesInternal moduleProperties, [NotNull] INetworkAdapterInfoService networkAdapterInfo, [NotNull] INetworkStateAwareness networkStateAwareness, [NotNull] INetworkInterfaceCatalog networkInterfaceCatalog)
        {
            _networkInterfaceCatalog = Check.NotNull(networkInterfaceCatalog, nameof(networkInterfaceCatalog));
            _networkStateAwareness = Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            _moduleProperties = Check.NotNull(moduleProperties, nameof(moduleProperties));
            _networkAdapterInfo = Check.NotNull(networkAdapterInfo, nameof(networkAdapterInfo));
        }

        /// <inheritdoc />
        public override FirewallModulePriority Priority
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return FirewallModulePriority.Feature; }
        }

        private IBypassProcessesFirewallModulePropertiesInternal ModuleProperties
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _moduleProperties; }
        }

        private INetworkAdapterInfoService NetworkAdapterInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _networkAdapterInfo; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        private bool IsActive
        {
            // Both conditions must hold; for example, enabled but not diverted gives false, and
            // BuildBindingRules then clears the binding set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isTrafficDiverted && ModuleProperties.Enabled; }
        }

        #region implementations

        /// <summary>
        /// Initializes the module.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialize()
        {
            Logger.Trace(nameof(OnInitialize));

            // Handlers are attached before the first build, so a change that arrives during
            // initialization still triggers a rebuild.
            _networkStateAwareness.IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;
            ModuleProperties.BypassProcessesChanged += HandleBypassProcessesChanged;
            ModuleProperties.EnabledChanged += HandleEnabledChanged;

            // Unless the diversion event has already reported true, IsActive is false here and the
            // binding set comes out empty.
            BuildBindingRules();
            BuildFilteringRules();
            // Rules are updated only after both sets exist, so the context never sees a half-built
            // state from initialization.
            UpdateRules();
        }

        /// <summary>
        /// Cleans up the module.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCleanup()
        {
            Logger.Trace(nameof(OnCleanup));

            // Only the subscriptions are undone; the rule sets built earlier are left as they are.
            _networkStateAwareness.IsTrafficDivertedChanged -= OnIsTrafficDivertedChanged;
            ModuleProperties.BypassProcessesChanged -= HandleBypassProcessesChanged;
            ModuleProperties.EnabledChanged -= HandleEnabledChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
        {
            Logger.Trace(nameof(OnIsTrafficDivertedChanged));

            // The value is stored even while disabled, so a later HandleEnabledChanged builds from
            // the current diversion state.
            _isTrafficDiverted = e.Value;

            // When disabled, IsActive would be false anyway, so no rebuild or update is done.
            if (ModuleProperties.Enabled)
            {
                BuildBindingRules();
                UpdateRules();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleEnabledChanged(object sender, ValueEventArgs<bool> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0} - {1}={2}", nameof(HandleEnabledChanged), "enabled", e.Value);

            // Filtering rules are not rebuilt because they depend only on the process list; the
            // allow rules are kept whatever Enabled is.
            BuildBindingRules();
            UpdateRules();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleBypassProcessesChanged(object sender, ValueEventArgs<IReadOnlyCollection<string>> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0} - {1}={2}", nameof(HandleBypassProcessesChanged), "processes", e.Value.Count);

            // Both sets hold rules per process name, so both are rebuilt. For example, two names
            // give two filtering rules and, when active with an IPv4 and an IPv6 address, four
            // binding rules.
            BuildFilteringRules();
            BuildBindingRules();
            UpdateRules();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildFilteringRules()
        {
            // One allow rule per process name, titled "Bypass VPN - " plus the name. An empty list
            // gives an empty array, and duplicate names give duplicate rules.
            FilteringRules =
                ModuleProperties.BypassProcesses.Select(e => Context.CreateFilteringRule("Bypass VPN - " + e)
                    .WithProcessName(e)
                    .WithFilteringFlags(FilteringFlags.Allow)
                    .Build())
                    .ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildBindingRules()
        {
            if (!IsActive)
            {
                // Inactive means no binding rules at all, replacing any set built while active.
                BindingRules = new BindingRule[0];
                return;
            }

            var primaryAdapter = NetworkAdapterInfo.PrimaryAdapterInterfaceIndex;
            NetworkInterface networkInterface;

            if (_networkInterfaceCatalog.TryGetNetworkInterface(primaryAdapter, out networkInterface))
            {
                // Addresses for which IsAny is true are dropped, so only concrete addresses can be
                // picked.
                var ipAddresses = networkInterface.GetIpAddresses()
                    .Where(x => !x.IsAny())
                    .Select(x => x.Address)
                    .ToArray();

                // Only the first address of each family is used; any further addresses on the
                // interface are ignored.
                var pipv4 = ipAddresses.FirstOrDefault(x => x.IsIpV4());
                var pipv6 = ipAddresses.FirstOrDefault(x => x.IsIpV6());

                IEnumerable<BindingRule> rules = null;
                // IPv6 rules are added only inside this branch. An interface with only an IPv6
                // address leaves rules null and yields an empty binding set.
                if (pipv4 != null)
                {
                    // This query is deferred; it reads the process list when ToArray runs below.
                    rules = ModuleProperties.BypassProcesses
                        .Select(processName =>
                            Context.CreateBindingRule()
                                .WithProcessName(processName)
                                .WithAddressFamily(AddressFamily.InterNetwork)
                                .WithNewLocalIPAddress(pipv4)
                                .WithFilteringFlags(FilteringFlags.Filter)
                                .Build());

                    if (pipv6 != null)
                    {
                        rules = rules.Concat(ModuleProperties.BypassProcesses
                            .Select(processName =>
                                Context.CreateBindingRule()
                                    .WithProcessName(processName)
                                    .WithAddressFamily(AddressFamily.InterNetworkV6)
                                    .WithNewLocalIPAddress(pipv6)
                                    .WithFilteringFlags(FilteringFlags.Filter)
                                    .Build()));
                    }
                }

                // Materializes the IPv4 rules followed by the IPv6 rules, or an empty array when
                // no IPv4 address was found.
                BindingRules = rules == null ? new BindingRule[0] : rules.ToArray();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRules()
        {
            // Every handler and OnInitialize end here after rebuilding, handing the current
            // FilteringRules and BindingRules to the context.
            Context.UpdateRules();
        }

        #endregion
    }
}
