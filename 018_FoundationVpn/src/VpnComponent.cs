/*
 * Builds the VPN composition as an aggregate of four child components, which EnumerateComponents
 * yields in a fixed order: a plugin-assembly scanner, the VPN-specific registrations,
 * VpnCommonComponent, and a ConfigurableComponent that callers fill through AddComponent. The
 * nested VpnSpecificComposition maps service interfaces to singleton implementations. It also
 * appends container-scope services, auto-connect, reconnect and disconnect conditions, and
 * connect/disconnect triggers to singleton collections. Several registrations map more than one
 * interface to a single implementation type.
 */
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Composition;
using Foundation.Common.Features.Toggling;
using Foundation.Vpn.Auto;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.Auto.Disconnect;
using Foundation.Vpn.Auto.Reconnect;
using Foundation.Vpn.Auto.Triggers;
using Foundation.Vpn.BackendMode;
using Foundation.Vpn.Common;
using Foundation.Vpn.Commands;
using Foundation.Vpn.Commands.Internal;
using Foundation.Vpn.Identity;
using Foundation.Vpn.Internal;
using Foundation.Vpn.Latency;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Reporting;
using Foundation.Vpn.Reporting.Internal;
using Foundation.Vpn.ServerLoad;
using Foundation.Vpn.ServerVersion;

namespace Foundation.Vpn
{
    /// <summary>
    /// Compose and register public services
    /// </summary>
    public sealed class VpnComponent : AggregatedComponent
    {
        /// <summary>
        /// Stored so that each enumeration can hand it to a new VpnSpecificComposition.
        /// </summary>
        private readonly IValueProviderRegistrar valueProviderRegistrar;
        /// <summary>
        /// Created once in the constructor and yielded on every enumeration, so components passed
        /// to AddComponent build up in this one instance.
        /// </summary>
        private readonly ConfigurableComponent configurableComponent;

        public VpnComponent([NotNull] IValueProviderRegistrar valueProviderRegistrar)
        {
            Check.NotNull(valueProviderRegistrar, nameof(valueProviderRegistrar));

            this.valueProviderRegistrar = valueProviderRegistrar;
            configurableComponent = new ConfigurableComponent();
        }

        /// <summary>
        /// The added component is composed through configurableComponent, which EnumerateComponents
        /// yields last, after the plugin scanner, the VPN-specific registrations and the common
        /// component.
        /// </summary>
        public void AddComponent(ICompositionComponent component)
        {
            configurableComponent.AddComponent(component);
        }

        /// <summary>
        /// The order is fixed: plugin scanning first, then VPN-specific registrations, then the
        /// common component, then caller-added components.
        /// </summary>
        protected override IEnumerable<ICompositionComponent> EnumerateComponents()
        {
            yield return new EnumeratePluginAssembliesComponent();

            yield return new VpnSpecificComposition(valueProviderRegistrar);
            yield return new VpnCommonComponent();
            yield return configurableComponent;
        }

        /// <summary>
        /// Holds every VPN-specific service registration in one Register pass against the container
        /// it is given.
        /// </summary>
        private sealed class VpnSpecificComposition : ICompositionComponent
        {
            private readonly IValueProviderRegistrar valueProviderRegistrar;

            public VpnSpecificComposition(IValueProviderRegistrar valueProviderRegistrar)
            {
                Check.NotNull(valueProviderRegistrar, nameof(valueProviderRegistrar));

                this.valueProviderRegistrar = valueProviderRegistrar;
            }

            public void Register(ICompositionRegistrar container)
            {
                Check.NotNull(container, nameof(container));

                // A single registration maps the network-state, session-events and
                // event-notification interfaces to TunnelStateManager.
                container.RegisterSingleton(new[] { typeof(INetworkStateAwareness), typeof(IVpnSessionEvents), typeof(INotifyVpnSessionEvents) }, typeof(TunnelStateManager));
                // This is appended to the IContainerScopeService collection rather than registered
                // alone, so it sits next to the other scope services appended below.
                container.AppendToSingletonCollection<IContainerScopeService>(typeof(TrafficDivertedValuableUpdateService));
                
                container.RegisterSingleton<IVpnSessionStatistics, VpnSessionStatistics>();

                container.RegisterSingleton<IAuthorizationStringBuilderFactory, AuthorizationStringBuilderFactory>();

                container.RegisterSingleton<IReportFactory, ReportFactory>();
                // Registered by concrete type only, so consumers resolve ConnectionEventsTracker
                // and NetworkAvailability as classes, not through an interface.
                container.RegisterSingleton<ConnectionEventsTracker>();
                container.RegisterSingleton<NetworkAvailability>();
                
                // IVpnProtocols (VpnProtocols) is out of the build: nothing calls it, the session manager takes the protocols themselves.
                container.RegisterSingleton<IVpnConnectCommand, VpnConnectCommand>();
                container.RegisterSingleton<IVpnDisconnectCommand, VpnDisconnectCommand>();
                container.RegisterSingleton<Commands.IVpnReconnectCommand, VpnReconnectCommand>();
                
                // The executor is registered here, and the conditions and triggers it can draw on
                // are appended as collections in the lines that follow.
                container.RegisterSingleton<IVpnAutoConnectDisconnectExecutor, VpnAutoConnectDisconnectExecutor>();
                // Connect conditions
                container.AppendToSingletonCollection<IVpnAutoConnectCondition, NetworkInterfaceChangedCondition>();
                container.AppendToSingletonCollection<IVpnAutoConnectCondition, VpnIsDisconnectedCondition>();
                // Reconnect conditions
                container.AppendToSingletonCollection<IVpnAutoReconnectCondition, AutomaticReconnectCondition>();
                // Disconnect conditions
                container.AppendToSingletonCollection<IVpnAutoDisconnectCondition, AutomaticDisconnectCondition>();
                // Connect/Disconnect triggers
                container.AppendToSingletonCollection<IVpnAutoConnectDisconnectTrigger, NetworkInterfaceChangedTrigger>();
                // Two triggers end up in the collection: a network-interface change and an
                // unexpected connection break.
                container.AppendToSingletonCollection<IVpnAutoConnectDisconnectTrigger, UnexpectedConnectionBrakeDisconnectTrigger>();
                
                // The auto connect/disconnect service joins the container-scope collection, next
                // to the other scope services registered in this method.
                container.AppendToSingletonCollection<IContainerScopeService, VpnAutoConnectDisconnectService>();

                // AutoVpnProtocol ("auto") is out of the build: the session manager picks its protocol by
                // the name the connect passes (hydra), so the protocols are the ones appended by name.

                container.RegisterSingleton<ILastConnectionInfoService, LastConnectionInfoService>();
                // LastConnectionInfoService is both the ILastConnectionInfoService singleton and a
                // container-scope service appended by its concrete type, and the
                // current-connection service below follows the same pattern.
                container.AppendContainerScopeService<LastConnectionInfoService>();

                container.RegisterSingleton<ICurrentConnectionInfoService, CurrentConnectionInfoService>();
                container.AppendContainerScopeService<CurrentConnectionInfoService>();

                // VpnProtocolsConfigurationCachingService is out of the build (needs the location-parameterised discoverer observable).

                // The device id, user id and LAN access defaults are left out: their keys (CommonKeys,
                // UserSettings) stand nowhere and nothing built reads them.

                container.RegisterSingleton(new[] { typeof(ILatencyCheckerParameters), typeof(ILatencyCheckerParametersInternal) }, typeof(DefaultLatencyCheckerParameters));
                // DefaultLatencyCheckerParameters is registered above under both the public and
                // the internal parameters interface, next to the checker itself.
                container.RegisterSingleton<ILatencyChecker, LatencyChecker>();
                // IUserIPInformationService is out of the build (the client's user IP is 029's UserIPInformationService).
                container.RegisterSingleton<IServerLoadParameters, ServerLoadParameters>();
                container.RegisterSingleton<IServerLoadChecker, ServerLoadChecker>();
                container.RegisterSingleton<IServerVersionCheckParameters, ServerVersionCheckParameters>();
                container.RegisterSingleton<IServerVersionChecker, ServerVersionChecker>();
                
                // VpnSessionManager is registered under both IVpnSessionManager and IVpnStateInfo.
                container.RegisterSingleton(new[] { typeof(IVpnSessionManager), typeof(IVpnStateInfo) }, typeof(VpnSessionManager));

                // NetworkAdapterInfoService is registered under both INetworkAdapterInfoService
                // and ITunnelConnectionInfo.
                container.RegisterSingleton(new[] { typeof(INetworkAdapterInfoService), typeof(ITunnelConnectionInfo) }, typeof(NetworkAdapterInfoService));
                // The socket-factory interface is named with its full
                // global::Foundation.Common.Networking path, and the same SocketFactoryRegistry
                // type also stands behind ISocketFactoryRegistrar.
                container.RegisterSingleton(new[] { typeof(global::Foundation.Common.Networking.ISocketFactory), typeof(ISocketFactoryRegistrar) }, typeof(SocketFactoryRegistry));
                // DNS flushing on connect and session-id tracking run as container-scope services,
                // appended by type.
                container.AppendToSingletonCollection<IContainerScopeService>(typeof(FlushDnsOnConnectService));
                container.AppendToSingletonCollection<IContainerScopeService>(typeof(VpnSessionIdTrackingService));
                // TunnelRoutingService and VpnFeatureToggleCatalog are out of the build (routing-table and
                // feature-catalog APIs that stand nowhere).
                
                container.RegisterSingleton<IAutoConnectPropertiesProvider, AutoConnectPropertiesProvider>();
                
                // ServiceDiscoveryScheduler is out of the build: the built discovery retries through its own DiscoveryScheduler.
                
                container.RegisterSingleton<IBackendModeProvider, BackendModeProvider>();
            }
        }

        /// <summary>
        /// Contributes no registrations of its own here; it only supplies the file-name patterns
        /// that ServiceComponent uses when it searches for plugin assemblies.
        /// </summary>
        private sealed class EnumeratePluginAssembliesComponent : ServiceComponent
        {
            protected override IEnumerable<string> EnumeratePluginAssembliesSearchPattern()
            {
                // Each pattern ends in a wildcard, so any assembly whose name starts with one of
                // these prefixes and ends in .dll matches, such as one under
                // Foundation.Vpn.Protocol.OpenVpn.
                yield return "Foundation.Vpn.Protocol.OpenVpn.*.dll";
                yield return "Foundation.Vpn.Profiles.Interface.*.dll";
                yield return "Foundation.Vpn.Protocol.WireGuard.*.dll";
            }
        }
    }
}
