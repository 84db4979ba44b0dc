/*
 * Registers the service discovery components with the dependency container, all as singletons. It
 * builds the IServiceDiscoverySource chain from a web source plus decorators, adds the cache,
 * report factory and scheduler, and binds each configuration entity type to the discoverer that
 * reads its section. Consumers that resolve IServiceConfigurationDiscoverer<T> for a given entity
 * type therefore share one instance.
 */
using Foundation.Annotations;
using Foundation.Common.Debugging;
using Foundation.Vpn.Sdk;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery.Bandwidth;
using Foundation.Vpn.ServiceDiscovery.Experiments;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;
using Foundation.Vpn.ServiceDiscovery.IfConfig;
using Foundation.Vpn.ServiceDiscovery.Internal.Providers;
using Foundation.Vpn.ServiceDiscovery.Internal.Providers.Cache;
using Foundation.Vpn.ServiceDiscovery.Internal.Providers.Web;
using Foundation.Vpn.ServiceDiscovery.Tracking;
using Foundation.Vpn.ServiceDiscovery.Update;
using Foundation.Vpn.ServiceDiscovery.VpnProtocols;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>
    /// Represents a <see cref="IServiceModule"/> to add service discovery functionality.
    /// </summary>
    public sealed class ServiceDiscoveryModule : IServiceModule
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Register(IServiceRegistrar registrar)
        {
            // The registrar is checked before any registration is attempted.
            Check.NotNull(registrar, nameof(registrar));

            registrar.RegisterSingleton<IServiceDiscoveryCache, ServiceDiscoveryCache>();
            registrar.RegisterSingleton<IServiceDiscoveryReportFactory, ServiceDiscoveryReportFactory>();

            // The web source is the base registration for IServiceDiscoverySource, and the caching
            // decorator is then registered over that same interface, followed by the quirk
            // decorator only when quirks are enabled.
            registrar.RegisterSingleton<IServiceDiscoverySource, WebApiDiscoverySource>();
            registrar.RegisterSingletonDecorator<IServiceDiscoverySource, CachingDiscoverySource>();
            // The flag is read once, when Register runs; changing it later does not alter which
            // decorators were registered.
            if (Quirks.Instance.IsEnabled)
            {
                registrar.RegisterSingletonDecorator<IServiceDiscoverySource, QuirkDiscoverySource>();
            }

            // The scheduler is registered after the source chain, as a separate singleton of its
            // own interface.
            registrar.RegisterSingleton<IDiscoveryScheduler, DiscoveryScheduler>();

            // Fourteen discoverer registrations follow, one per entity type, and each maps a
            // configuration type to the subclass that fixes its section key and default.
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<BandwidthSettings>, BandwidthSettingsDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<ExperimentsData>,   ExperimentsDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<ExperimentsToggles>, ExperimentTogglesDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<GoogleAnalyticsSettings>,   GoogleAnalyticsSettingsDiscoverer>();
            // Several entity and discoverer types here are named through their sub-namespaces
            // rather than through using directives.
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<Gpr.GprSettings>,   Gpr.GprSettingsDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<InterfaceConfig>,   InterfaceConfigDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<LatencyChecker.LatencyCheckerSettings>,   LatencyChecker.LatencyCheckerSettingsDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<NativeCrashReport.NativeCrashReportSettings>,   NativeCrashReport.NativeCrashReportSettingsDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<ServerLoadSettings>,   ServerLoad.ServerLoadSettingsDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<VirtualLocations.VirtualLocationsSettings>,   VirtualLocations.VirtualLocationsDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<TrackingSettings>,  TrackingSettingsDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<UpdateAppConfiguration>,  UpdateAppConfigurationDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<UpdateInfo>,  UpdateInfoDiscoverer>();
            registrar.RegisterSingleton<IServiceConfigurationDiscoverer<VpnProtocolsConfiguration>,  VpnProtocolsDiscoverer>();
        }
    }
}
