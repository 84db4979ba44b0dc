/*
 * Bridges the SDK's service registry into a Prism container. RegisterTypes builds the registry
 * through SdkBootstrapper, resolves a set of services from it and registers each resolved object
 * as an instance. Code resolved by Prism therefore shares the objects the registry created. The
 * exception previewers are the exception: Prism registers them as types and constructs them
 * itself. OnInitialized does nothing.
 */
namespace Velbelor.Windows.Sdk
{
    using Foundation.Analytics.GA.Parameters;
    using Foundation.Annotations;
    using Foundation.Common.Data;
    using Foundation.Common.Diagnostics;
    using Foundation.Common.Events;
    using Foundation.Common.Tracking;
    using Foundation.Common.Tracking.Distribution.Events;
    using Foundation.ExtProc;
    using IVpnSessionEvents = Foundation.Vpn.IVpnSessionEvents;
    using IVpnSessionStatistics = Foundation.Vpn.IVpnSessionStatistics;
    using Foundation.Vpn.BandwidthLimit;
    using Foundation.Vpn.Common;
    using Foundation.Vpn.Commands;
    using Foundation.Vpn.Networking;
    using INetworkChangePropertiesProvider = Foundation.Vpn.Auto.Connect.IAutoConnectPropertiesProvider;
    using Foundation.Vpn.Sdk;
    using Foundation.Vpn.ServiceDiscovery;
    using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;
    using Foundation.Vpn.ServiceDiscovery.Update;
    using Foundation.Vpn.ServiceDiscovery.VirtualLocations;

    using Prism.Ioc;
    using Prism.Modularity;

    using Velbelor.Windows.Sdk.Management;
    using Velbelor.Windows.Sdk.VpnConfiguration;

    /// <summary>
    /// The core SDK module.
    /// </summary>
    public sealed class SdkModule : IModule
    {
        /// <summary>
        /// Registers the types in the container that are needed for the module to work.
        /// </summary>
        /// <param name="containerRegistry">The container registry.</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each call to RegisterTypes builds a whole new registry and adds another pair of
            // event subscriptions in SdkBootstrapper.
            IServiceRegistry registry = SdkBootstrapper.BuildServiceRegistry();
            // RegisterInstance infers its type argument from GetInstance<T>, so each object is
            // registered under the type asked for here, not under its concrete class.
            containerRegistry.RegisterInstance(registry.GetInstance<Foundation.Vpn.Api.IApiClient>());
            containerRegistry.RegisterInstance(registry.GetInstance<IDataContainer>());
            containerRegistry.RegisterInstance(registry.GetInstance<Tracking.IEventQueue>());
            containerRegistry.RegisterInstance(registry.GetInstance<INetworkStateAwareness>());
            containerRegistry.RegisterInstance(registry.GetInstance<IEventTracker>());
            containerRegistry.RegisterInstance(registry.GetInstance<IMetaEventTracker>());
            containerRegistry.RegisterInstance(registry.GetInstance<IProductInstance>());
            // Configuration discoverers are closed generic types, so each settings type needs its
            // own registration.
            containerRegistry.RegisterInstance(
                registry.GetInstance<IServiceConfigurationDiscoverer<VirtualLocationsSettings>>());
            containerRegistry.RegisterInstance(
                registry.GetInstance<IServiceConfigurationDiscoverer<UpdateAppConfiguration>>());
            containerRegistry.RegisterInstance(registry.GetInstance<IVpnStateInfo>());
            containerRegistry.RegisterInstance(registry.GetInstance<IVpnConnectCommand>());
            containerRegistry.RegisterInstance(registry.GetInstance<IVpnDisconnectCommand>());
            containerRegistry.RegisterInstance(registry.GetInstance<IVpnSessionStatistics>());
            containerRegistry.RegisterInstance(registry.GetInstance<IVpnSessionEvents>());
            // Options come from the singleton registered in SdkBootstrapper next to the
            // VelbelorVpnConfigurator decorator.
            containerRegistry.RegisterInstance(registry.GetInstance<IVelbelorVpnOptions>());
            // Resolved by concrete type, matching its registration in SdkBootstrapper.
            containerRegistry.RegisterInstance(registry.GetInstance<GlobalPropertiesEventBuilder>());
            containerRegistry.RegisterInstance(registry.GetInstance<INetworkChangePropertiesProvider>());
            // Gives Prism code the keyed values, such as WasConnected and VirtualLocation, without
            // the registry's keyed lookup.
            containerRegistry.RegisterInstance(registry.GetInstance<ValueProviderAggregator>());
            containerRegistry.RegisterInstance(registry.GetInstance<Foundation.Vpn.Firewall.IFirewall>());
            // Lets Prism code dispose the registry built above through the finalizer's Execute.
            containerRegistry.RegisterInstance(registry.GetInstance<IServiceRegistryFinalizer>());
            containerRegistry.RegisterInstance(registry.GetInstance<IBandwidthEvents>());
            containerRegistry.RegisterInstance(registry.GetInstance<IBandwidth24HoursService>());
            containerRegistry.RegisterInstance(registry.GetInstance<IServiceRegistryFinalizer>());
            containerRegistry.RegisterInstance(registry.GetInstance<IServiceCommunication>());
            containerRegistry.RegisterInstance(registry.GetInstance<IServiceManagement>());
            containerRegistry.RegisterInstance(registry.GetInstance<IGoogleAnalyticsParameters>());
            containerRegistry.RegisterInstance(registry.GetInstance<Foundation.Analytics.GA.IPropertyTrackerFactory>());
            containerRegistry.RegisterInstance(registry.GetInstance<Foundation.Analytics.GA.IAnalyticsHitFactory>());
            containerRegistry.RegisterInstance(registry.GetInstance<IServiceConfigurationDiscoverer<GoogleAnalyticsSettings>>());
            containerRegistry.RegisterInstance(registry.GetInstance<IEventBus>());
            // These previewers are not taken from the registry; Prism constructs them itself, each
            // as a singleton registered against IExceptionPreviewer in the order listed.
            containerRegistry.RegisterSingleton<IExceptionPreviewer, ExceptionPreviewer>();
            containerRegistry.RegisterSingleton<IExceptionPreviewer, TargetAssemblyVersionPreviewerDecorator>();
            containerRegistry.RegisterSingleton<IExceptionPreviewer, DuceChannelSyncFlushExceptionPreviewer>();
            containerRegistry.RegisterSingleton<IExceptionPreviewer, OutOfMemoryExceptionPreviewerDecorator>();
        }

        /// <summary>
        /// Notifies the module that the container has been finished.
        /// </summary>
        /// <param name="containerProvider">The container provider.</param>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
