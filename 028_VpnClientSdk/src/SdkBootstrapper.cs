/*
 * Builds the SDK's service registry and then keeps a few shared values in step with the system.
 * BuildServiceRegistry opens a per-product registry data container and creates container-backed
 * valuables from it. It also creates in-memory valuables, registers all of them by key, and adds
 * the VPN, firewall, API, premium, analytics, tracking and service-management modules before
 * building the registry. After the build it hooks a network-state event and the system time-change
 * event. Both handlers write into the static valuables, so those fields must be assigned before
 * the hooks are added, and the method's order of steps ensures this.
 */
namespace Velbelor.Windows.Sdk
{
    using System;
    using System.Globalization;

    using Foundation.Analytics;
    using Foundation.Analytics.GA.Appender;
    using Foundation.Analytics.GA.Parameters;
    using Foundation.Common;
    using Foundation.Common.Data;
    using Foundation.Common.Data.Persistence.Registry;
    using Foundation.Common.Rpc.Subscription;
    using Foundation.Common.Rpc;
    using Foundation.Common.Tracking.Distribution.Events;
    using Foundation.Common.Tracking;
    using Foundation.Composition;
    using Foundation.Premium;
    using Foundation.Vpn.BandwidthLimit;
    using Foundation.Vpn.Common;
    using Foundation.Vpn.Networking;
    using Foundation.Vpn.Sdk;
    using Foundation.Vpn;
    using Velbelor.Windows.Sdk.Management;
    using Velbelor.Windows.Sdk.Tracking;
    using Velbelor.Windows.Sdk.VpnConfiguration;

    using Microsoft.Win32;

    using NLog;

    using TimeZoneConverter;

    /// <summary>
    /// Provides <see cref="IServiceRegistry"/> of the application.
    /// </summary>
    internal static class SdkBootstrapper
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// In-memory flag that starts False and is changed only by HandleIsTrafficDivertedChanged;
        /// it is registered under the key IsTrafficDiverted so consumers can read it without
        /// touching the network-state service.
        /// </summary>
        private static readonly Valuable<Bool> IsTrafficDivertedProvider = Valuable.Create(Bool.False);

        /// <summary>
        /// Assigned in BuildServiceRegistry; the event handlers that write _wasConnected and
        /// _timeZone are subscribed only after these are set.
        /// </summary>
        private static Valuable<SubscriptionStatus> _subscriptionProvider;
        private static Valuable<Bool> _wasConnected;
        private static Valuable<string> _virtualLocation;
        private static Valuable<string> _timeZone;

        /// <summary>
        /// Builds the service registry.
        /// </summary>
        /// <returns>The service registry.</returns>
        internal static IServiceRegistry BuildServiceRegistry()
        {
            Logger.Trace("Start building service registry");
            VelbelorProductInstance productInstance = new VelbelorProductInstance();
            ExtProcConfiguration extProcConfiguration = new ExtProcConfiguration(productInstance);
            // Opens the container at HKCU:Software\{name}, where the name is the product's
            // PrimaryCanonicalName; with a name of Example the key is HKCU:Software\Example, and
            // the valuables below are created in it under their value names.
            IRegistryDataContainer rootDataContainer =
                new RegistryDataContainerFactory().Open(
                    string.Format(CultureInfo.InvariantCulture, @"HKCU:Software\{0}", productInstance.PrimaryCanonicalName));
            // Starts as SubscriptionStatus.Undefined when the container holds no stored value; the
            // status comparer is handed to the container together with that default.
            _subscriptionProvider = rootDataContainer.CreateValuable(
                "Subscription",
                SubscriptionStatus.Undefined,
                SubscriptionStatus.DataContractComparer);
            // Container-backed flag that HandleIsTrafficDivertedChanged sets to true; nothing in
            // this class sets it back to false.
            _wasConnected = rootDataContainer.CreateValuable("WasConnected", Bool.False);
            // Defaults to the code of VpnLocation.Default when nothing is stored.
            _virtualLocation = rootDataContainer.CreateValuable(
                "VirtualLocation",
                VpnLocation.Default.Code);
            Valuable<SubscriptionConfiguration> subscriptionConfigurationProvider = rootDataContainer.CreateValuable("SubscriptionConfiguration", SubscriptionConfiguration.Undefined);
            // Created with CreateDataContractValuable instead of CreateValuable, with a fresh
            // TrafficStatisticsData as the default.
            Valuable<TrafficStatisticsData> trafficStatisticsDataProvider = rootDataContainer.CreateDataContractValuable("TrafficStatisticsData", TrafficStatisticsData.Create());
            // Unlike the values above, the time zone is held in memory only and is recomputed from
            // the system at start and on every time change.
            _timeZone = Valuable.Create(GetTimeZone());
            // The key strings registered here are the ones consumers look up.
            // ValueProviderAggregator's Key attributes ask for WasConnected, VirtualLocation,
            // SubscriptionStatus and SubscriptionConfiguration, so renaming a key on one side
            // alone breaks its resolution. Modules are added in chain order, which matters for the
            // decorator registered further down.
            IServiceRegistry registry = new ServiceRegistryBuilder(productInstance)
                .Initialize()
                .RegisterBasicServices()
                .RegisterKnownValueProviders()
                .RegisterRootDataContainer(rootDataContainer)
                .RegisterValueProvider("IsTrafficDiverted", IsTrafficDivertedProvider)
                .RegisterValueProvider("SubscriptionStatus", _subscriptionProvider)
                .RegisterValueProvider("SubscriptionConfiguration", subscriptionConfigurationProvider)
                .RegisterValueProvider("WasConnected", _wasConnected)
                .RegisterValueProvider("VirtualLocation", _virtualLocation)
                .RegisterValueProvider("TrafficStatisticsData", trafficStatisticsDataProvider)
                .RegisterValueProvider("TimeZone", _timeZone)
                .AddToRegistry(new VpnModule())
                .AddToRegistry(new Foundation.Firewall.FirewallModule())
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // The backend API; its base address is the setting ApiBaseAddress (App.config).
                                x.RegisterInstance(
                                    typeof(Foundation.Vpn.Api.IApiClient),
                                    new Foundation.UnifiedApi.UnifiedApiClient(
                                        ValueProvider.Create(new Uri(System.Configuration.ConfigurationManager.AppSettings["ApiBaseAddress"])),
                                        new Foundation.UnifiedApi.ClientMetadata { DeviceHash = productInstance.DeviceHash, Tag = productInstance.Tag, TimeZone = _timeZone }));
                            }))
                .AddToRegistry(ServiceModule.Create(x => new PremiumModule((IValueProviderRegistrar)x).Register(x)))
                .AddToRegistry(new BandwidthLimitModule())
                .AddToRegistry(new AnalyticsModule(enableTrackingAbility: true))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // Registered as a concrete singleton so it can be resolved by its
                                // own type, as SdkModule does.
                                x.RegisterSingleton<GlobalPropertiesEventBuilder>();
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // One registration binds GprEventTracker to both IEventTracker and
                                // IEventQueue.
                                x.RegisterSingleton(new[] { typeof(IEventTracker), typeof(IEventQueue) }, typeof(GprEventTracker));
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                x.RegisterSingleton<IMetaEventTracker, MetaEventTracker>();
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // Exposes the ExtProcConfiguration built at the top, which
                                // ServiceBasedHydraLauncher takes in its constructor.
                                x.RegisterInstance(typeof(IExtProcConfiguration), extProcConfiguration);
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                x.RegisterSingleton<IVelbelorVpnOptions, VelbelorVpnOptions>();
                                // Registered as a decorator, so VelbelorVpnConfigurator wraps
                                // whatever IVpnConnectionConfigurator the modules above already
                                // registered. It needs that inner registration to exist.
                                x.RegisterSingletonDecorator<IVpnConnectionConfigurator, VelbelorVpnConfigurator>();
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // ValueProviderAggregator resolves the keyed value providers
                                // registered above through its Key attributes.
                                x.RegisterSingleton<ValueProviderAggregator>();
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // ServiceRegistryFinalizer takes the registry itself, so a
                                // consumer can dispose the whole registry later.
                                x.RegisterSingleton<IServiceRegistryFinalizer, ServiceRegistryFinalizer>();
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                x.RegisterSingleton<IGoogleAnalyticsParameters, GoogleAnalyticsParameters>();
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // Appended to a collection of parameter appenders instead of
                                // replacing a single registration.
                                x.AppendToSingletonCollection<IAnalyticsParametersAppender, VelbelorAppVersionAnalyticsParametersAppender>();
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // These services back ServiceBasedHydraLauncher, which waits on
                                // IServiceCommunication and asks IServiceManagement to start the
                                // process.
                                x.RegisterSingleton<IChannelFactory, ManagementChannelFactory>();
                                x.RegisterSingleton<IServiceCommunication, ServiceCommunication>();
                                x.RegisterSingleton<IServiceLauncher, ServiceLauncher>();
                                x.RegisterSingleton<IServiceManagement, ServiceManagement>();
                            }))
                .AddToRegistry(
                    ServiceModule.Create(
                        x =>
                            {
                                // The launcher's constructor needs IExtProcConfiguration,
                                // IServiceCommunication and IServiceManagement, all registered
                                // above.
                                x.RegisterSingleton<Foundation.ExtProc.Hydra.IHydraLauncher, ServiceBasedHydraLauncher>();
                            }))
                .Build();
            Logger.Trace("Service registry has been built");
            // Subscribed only after Build, since the network-state service exists only in the
            // built registry; from here on each change is mirrored into IsTrafficDivertedProvider.
            registry.GetInstance<INetworkStateAwareness>().IsTrafficDivertedChanged += HandleIsTrafficDivertedChanged;
            // SystemEvents.TimeChanged is a static event, so this subscription lasts for the life
            // of the process.
            SystemEvents.TimeChanged += HandleTimeChanged;
            return registry;
        }

        private static void HandleTimeChanged(object sender, EventArgs e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: The system time has been changed.", nameof(HandleTimeChanged));
            // Cached zone data is cleared first; without this, TimeZoneInfo.Local could keep
            // returning the zone from before the change and GetTimeZone would report the old
            // value.
            TimeZoneInfo.ClearCachedData();
            CultureInfo.CurrentCulture.ClearCachedData();
            // Writing the value updates the TimeZone provider that the API client's metadata
            // holds.
            _timeZone.Value = GetTimeZone();
        }

        private static void HandleIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
        {
            // Mirrors every change, true or false.
            IsTrafficDivertedProvider.Value = e.Value;
            // Only a true value is recorded; once set, WasConnected stays true here even after
            // traffic stops being diverted.
            if (e.Value)
            {
                _wasConnected.Value = true;
            }
        }

        /// <summary>
        /// Converts the local Windows zone id to its IANA name with TZConvert; for the id Pacific
        /// Standard Time this gives America/Los_Angeles. When no mapping exists, the method logs a
        /// warning and returns an empty string instead of throwing.
        /// </summary>
        private static string GetTimeZone()
        {
            TimeZoneInfo current = TimeZoneInfo.Local;
            if (TZConvert.TryWindowsToIana(current.Id, out string timeZoneIANA))
            {
                return timeZoneIANA;
            }
            Logger.Warn(
                CultureInfo.InvariantCulture,
                "{0}: Unable to convert timezone id: {1} to IANA format.",
                nameof(GetTimeZone),
                current.Id);
            return string.Empty;
        }
    }
}
