/*
 * Builds and returns the SDK's service registry, keeping a few shared values live in static fields
 * afterwards. CreateRegistry makes most of these values inside a root data container that is named
 * after the product instance. It registers them as named value providers next to the VPN, premium,
 * bandwidth-limit and analytics modules and the SDK's own singleton bindings, then builds the
 * registry. After the build it subscribes to network-state changes and to system time changes,
 * whose handlers write new values into the same static valuables. Because those handlers read
 * fields that CreateRegistry assigns, the subscriptions are made only at the end of
 * CreateRegistry.
 */
using Velbelor.Windows.Sdk.Tracking;
using Foundation.Analytics;
using Foundation.Analytics.GA.Appender;
using Foundation.Analytics.GA.Parameters;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Distribution.Events;
using Foundation.ExtProc.Hydra;
using Foundation.Premium;
using Foundation.Vpn;
using Foundation.Vpn.BandwidthLimit;
using Foundation.Vpn.Common;
using Foundation.Vpn.Sdk;
using Microsoft.Win32;
using NLog;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using TimeZoneConverter;

namespace Velbelor.Windows.Sdk
{
    internal static class Main
    {
        /// <summary>
        /// Only the logger and isTrafficDiverted are set here. isTrafficDiverted is made directly
        /// with Valuable.Create, not through the data container, so it starts as False every time
        /// the class is initialised. The other valuables stay null until CreateRegistry runs.
        /// </summary>
        static Main()
        {
            logger = LogManager.GetCurrentClassLogger();
            isTrafficDiverted = Valuable.Create(Bool.False);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IServiceRegistry CreateRegistry()
        {
            logger.Trace(VpnShell.VpnShellObfuscatedStrings.GetString(1190));
            // The one product instance is shared by the ext-proc configuration, the container name
            // and the registry builder.
            var productInstance = new VelbelorProductInstance();

            var configuration = new KnownExtProcConfiguration(productInstance);
            // The container name is formatted with the invariant culture from
            // PrimaryCanonicalName, so each product instance gets its own root container.
            var rootDataContainer = new RegistryDataContainer(string.Format(CultureInfo.InvariantCulture,
                VpnShell.VpnShellObfuscatedStrings.GetString(1256), productInstance.PrimaryCanonicalName));
            // The status starts as Undefined, and the status type's DataContractComparer is passed
            // along with that default.
            subscriptionStatus = DataContainerExtensions.CreateValuable(rootDataContainer,
                VpnShell.VpnShellObfuscatedStrings.GetString(1294), Foundation.Common.Rpc.Subscription.SubscriptionStatus.Undefined,
                Foundation.Common.Rpc.Subscription.SubscriptionStatus.DataContractComparer);
            connectAwaitedNetworkChange = DataContainerExtensions.CreateValuable(rootDataContainer,
                VpnShell.VpnShellObfuscatedStrings.GetString(1322), Bool.False);
            // This value defaults to VpnLocation.Default.Code, a location code string.
            fallbackConfigurations = DataContainerExtensions.CreateValuable(rootDataContainer,
                VpnShell.VpnShellObfuscatedStrings.GetString(1350), VpnLocation.Default.Code);
            var serverConfigurations = DataContainerExtensions.CreateValuable(rootDataContainer,
                VpnShell.VpnShellObfuscatedStrings.GetString(1384), SubscriptionConfiguration.Undefined);
            var serverStatistics = DataContainerExtensions.CreateDataContractValuable(rootDataContainer,
                VpnShell.VpnShellObfuscatedStrings.GetString(1438), TrafficStatisticsData.Create());
            // The time zone is computed once here and then refreshed by HandleTimeChanged. It is
            // assigned before the builder chain so the registration below receives an existing
            // valuable.
            timeZoneIanaName = Valuable.Create(GetTimeZone());
            // The root data container is registered before the named value providers and modules
            // that come after it. The same valuable objects stay in static fields, so the event
            // handlers below can change what the providers expose after Build.
            var registry =
                new ServiceRegistryBuilder(productInstance)
                    .Initialize()
                    .RegisterBasicServices()
                    .RegisterKnownValueProviders()
                    .RegisterRootDataContainer(rootDataContainer)
                    .RegisterValueProvider(VpnShell.VpnShellObfuscatedStrings.GetString(1484),
                        isTrafficDiverted)
                    .RegisterValueProvider(VpnShell.VpnShellObfuscatedStrings.GetString(1522),
                        subscriptionStatus)
                    .RegisterValueProvider(VpnShell.VpnShellObfuscatedStrings.GetString(1384),
                        serverConfigurations)
                    .RegisterValueProvider(VpnShell.VpnShellObfuscatedStrings.GetString(1322),
                        connectAwaitedNetworkChange)
                    .RegisterValueProvider(VpnShell.VpnShellObfuscatedStrings.GetString(1350),
                        fallbackConfigurations)
                    .RegisterValueProvider(VpnShell.VpnShellObfuscatedStrings.GetString(1438),
                        serverStatistics)
                    .RegisterValueProvider(VpnShell.VpnShellObfuscatedStrings.GetString(1562),
                        timeZoneIanaName)
                    .AddToRegistry(new VpnModule())
                    .AddToRegistry(new PremiumModule())
                    .AddToRegistry(new BandwidthLimitModule())
                    .AddToRegistry(new AnalyticsModule(true))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        registrar.RegisterSingleton<GlobalPropertiesEventBuilder>();
                    }))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        // One singleton is registered for both IEventTracker and IEventQueue, so
                        // events tracked and events queued go through the same VelbelorEventQueue
                        // instance.
                        registrar.RegisterSingleton(new[] { typeof(IEventTracker), typeof(IEventQueue)}, typeof(VelbelorEventQueue));
                    }))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        registrar.RegisterSingleton<IMetaEventTracker, MetaEventTracker>();
                    }))
                    .AddToRegistry(ServiceModule.Create(new Action<IServiceRegistrar>(x =>
                    {
                        // The configuration object made earlier is registered as an instance, so
                        // every resolution of IExtProcConfiguration returns that same object.
                        x.RegisterInstance(typeof(IExtProcConfiguration), configuration);
                    })))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        registrar.RegisterSingleton<VpnConfiguration.IVelbelorVpnOptions, VelbelorVpnOptions>();
                        // A decorator wraps whichever IVpnConnectionConfigurator is registered, so
                        // resolving that interface gives the Velbelor configurator around it.
                        registrar.RegisterSingletonDecorator<IVpnConnectionConfigurator,
                            VelbelorVpnConnectionConfigurator>();
                    }))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        registrar.RegisterSingleton<ValueProviderAggregator>();
                    }))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        registrar.RegisterSingleton<IServiceRegistryFinalizer, ServiceRegistryFinalizer>();
                    }))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        registrar.RegisterSingleton<IGoogleAnalyticsParameters, GoogleAnalyticsParameters>();
                    }))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        // This is appended to a collection of appenders instead of replacing it,
                        // so it adds to any other IAnalyticsParametersAppender registrations.
                        registrar.AppendToSingletonCollection<IAnalyticsParametersAppender, GoogleAnalyticsParametersAppender
                        >();
                    }))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        registrar.RegisterSingleton<Agent.IAppMonitor, Agent.AppMonitor>();
                        registrar.RegisterSingleton<Management.IServiceCommunication, Agent.AgentClient>();
                        registrar.RegisterSingleton<Agent.IAppLauncher, Management.ServiceLauncher>();
                        registrar.RegisterSingleton<Management.IServiceManagement, Agent.ServiceControl>();
                    }))
                    .AddToRegistry(ServiceModule.Create(registrar =>
                    {
                        registrar.RegisterSingleton<IHydraLauncher, CustomHydraLauncher>();
                    }))
                    .Build();

            logger.Trace(VpnShell.VpnShellObfuscatedStrings.GetString(1582));
            // Network-state awareness can only be resolved once Build has completed, which is why
            // the subscription comes after it.
            var stateAwareness = registry.GetInstance<INetworkStateAwareness>();
            stateAwareness.IsTrafficDivertedChanged += (_, o) =>
            {
                // The diverted flag is copied directly. For example, true then false leaves
                // isTrafficDiverted false, while connectAwaitedNetworkChange, set on the true,
                // stays true because this handler never clears it.
                isTrafficDiverted.Value = o.Value;
                if (o.Value)
                {
                    connectAwaitedNetworkChange.Value = true;
                }
            };

            // This handler is subscribed last, after timeZoneIanaName has been assigned, so
            // HandleTimeChanged never writes to a null field.
            SystemEvents.TimeChanged += HandleTimeChanged;
            return registry;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HandleTimeChanged(object sender, EventArgs e)
        {
            logger.Trace(CultureInfo.InvariantCulture,
                VpnShell.VpnShellObfuscatedStrings.GetString(1648),
                VpnShell.VpnShellObfuscatedStrings.GetString(1728));
            // Both caches are cleared so that TimeZoneInfo.Local and culture data are read again.
            // Without this, GetTimeZone would return the zone that was cached before the change.
            TimeZoneInfo.ClearCachedData();
            CultureInfo.CurrentCulture.ClearCachedData();
            // Writing the new name updates what the registered time-zone value provider exposes.
            timeZoneIanaName.Value = GetTimeZone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTimeZone()
        {
            var timeZoneInfo = TimeZoneInfo.Local;
            // TZConvert maps a Windows zone id to an IANA name, for example "Pacific Standard
            // Time" to "America/Los_Angeles".
            if (TZConvert.TryWindowsToIana(timeZoneInfo.Id, out var timeZoneName))
            {
                return timeZoneName;
            }

            logger.Warn(
                CultureInfo.InvariantCulture,
                VpnShell.VpnShellObfuscatedStrings.GetString(1766),
                VpnShell.VpnShellObfuscatedStrings.GetString(1880),
                timeZoneInfo.Id);
            // When there is no mapping, the method returns an empty string instead of throwing,
            // and the unmapped Windows id appears only in the warning log.
            return string.Empty;
        }

        private static readonly ILogger logger;
        private readonly static Valuable<Bool> isTrafficDiverted;
        /// <summary>
        /// This field and the three after it are assigned in CreateRegistry and shared with the
        /// event handlers it subscribes.
        /// </summary>
        private static Valuable<SubscriptionStatus> subscriptionStatus;
        private static Valuable<Bool> connectAwaitedNetworkChange;
        private static Valuable<string> fallbackConfigurations;
        private static Valuable<string> timeZoneIanaName;
    }
}
