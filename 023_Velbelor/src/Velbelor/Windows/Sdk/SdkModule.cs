/*
 * Makes objects held by a process-wide service registry available through the Prism container. The
 * registry is looked up once, and each object is fetched from it and registered as an existing
 * instance. Prism-resolved consumers therefore get the same objects the registry hands out. All
 * the work happens during type registration. Initialization adds nothing.
 */
namespace Velbelor.Windows.Sdk
{
    using Foundation.Common.Data;
    using Foundation.Common.Events;
    using Foundation.Vpn.Common;
    using Foundation.Common.Tracking;
    using Foundation.Vpn.Api;
    using Foundation.Vpn.BandwidthLimit;
    using Foundation.Vpn.Commands;
    using Foundation.Vpn.ServiceDiscovery;
    using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;
    using Foundation.Vpn.ServiceDiscovery.Update;
    using Foundation.Vpn.ServiceDiscovery.VirtualLocations;
    using Foundation.Vpn.Sdk;
    using Prism.Ioc;
    using Prism.Modularity;
    using Sdk.VpnConfiguration;
    using Sdk.Tracking;
    using Sdk.Management;
    using Foundation.Vpn.Networking;
    using Foundation.Vpn.Common.Implementations;
    using Foundation.Analytics.GA.Parameters;
    using Foundation.Analytics.GA;

    /// <summary>
    /// Prism calls RegisterTypes on this module before OnInitialized. That puts these registrations
    /// in place before other code resolves them from the container.
    /// </summary>
    public sealed class SdkModule : IModule
    {
        /// <summary>
        /// Each object is fetched from the registry when this method runs, not when it is first
        /// resolved. Any failure in GetInstance will therefore surface during module registration.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The same registry object serves every lookup below. Nothing here checks its result,
            // so these registrations depend on FindSingleton returning a usable registry.
            IServiceRegistry services = ServiceRegistryFinder.FindSingleton();

            // RegisterInstance infers its type argument from GetInstance<T>, so each object is
            // registered under the type it was requested as. For example, this object is
            // resolvable as IApiClient.
            containerRegistry.RegisterInstance(services.GetInstance<IApiClient>());
            containerRegistry.RegisterInstance(services.GetInstance<IDataContainer>());
            containerRegistry.RegisterInstance(services.GetInstance<IEventQueue>());
            containerRegistry.RegisterInstance(services.GetInstance<INetworkStateAwareness>());
            containerRegistry.RegisterInstance(services.GetInstance<IEventTracker>());
            containerRegistry.RegisterInstance(services.GetInstance<IMetaEventTracker>());
            containerRegistry.RegisterInstance(services.GetInstance<IProductInstance>());
            containerRegistry.RegisterInstance(services.GetInstance<IServiceConfigurationDiscoverer<VirtualLocationsSettings>>());
            containerRegistry.RegisterInstance(services.GetInstance<IServiceConfigurationDiscoverer<UpdateAppConfiguration>>());
            containerRegistry.RegisterInstance(services.GetInstance<IVpnStateInfo>());
            containerRegistry.RegisterInstance(services.GetInstance<IVpnConnectCommand>());
            containerRegistry.RegisterInstance(services.GetInstance<IVpnDisconnectCommand>());
            containerRegistry.RegisterInstance(services.GetInstance<IVpnSessionStatistics>());
            containerRegistry.RegisterInstance(services.GetInstance<IVpnSessionEvents>());
            containerRegistry.RegisterInstance(services.GetInstance<IVelbelorVpnOptions>());
            // Here, and for ValueProviderAggregator, the requested type is a class rather than an
            // interface. Consumers must therefore ask the container for that class type.
            containerRegistry.RegisterInstance(services.GetInstance<Foundation.Common.Tracking.Distribution.Events.GlobalPropertiesEventBuilder>());
            containerRegistry.RegisterInstance(services.GetInstance<INetworkChangePropertiesProvider>());
            containerRegistry.RegisterInstance(services.GetInstance<ValueProviderAggregator>());
            containerRegistry.RegisterInstance(services.GetInstance<IServiceRegistryFinalizer>());
            containerRegistry.RegisterInstance(services.GetInstance<IBandwidthEvents>());
            containerRegistry.RegisterInstance(services.GetInstance<IBandwidth24HoursService>());
            containerRegistry.RegisterInstance(services.GetInstance<IServiceRegistryFinalizer>());
            containerRegistry.RegisterInstance(services.GetInstance<IServiceCommunication>());
            containerRegistry.RegisterInstance(services.GetInstance<IServiceManagement>());
            containerRegistry.RegisterInstance(services.GetInstance<IGoogleAnalyticsParameters>());
            containerRegistry.RegisterInstance(services.GetInstance<IPropertyTrackerFactory>());
            containerRegistry.RegisterInstance(services.GetInstance<IAnalyticsHitFactory>());
            containerRegistry.RegisterInstance(services.GetInstance<IServiceConfigurationDiscoverer<GoogleAnalyticsSettings>>());
            containerRegistry.RegisterInstance(services.GetInstance<IEventBus>());
        }

        /// <summary>
        /// Left empty because every registration happens in RegisterTypes.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
