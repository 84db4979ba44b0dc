/*
 * A Prism module that wires the service layer into the container and then prepares serialization.
 * RegisterTypes maps each service interface to a concrete class as a singleton, so every consumer
 * resolving that interface shares one instance per container. Prism calls RegisterTypes before
 * OnInitialized. By the time OnInitialized runs, registration is finished, and it only adds
 * BitCodec codecs for two enums that services here use. Adding a service means adding a line to
 * RegisterTypes. Adding a serialized enum means adding a codec call to OnInitialized.
 */
using Prism.Ioc;
using Prism.Modularity;
using Velbelor.Windows.Infrastructure.Extensions;
using Velbelor.Windows.Services.Analytics;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.Browser;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.DynamicSpace;
using Velbelor.Windows.Services.FirstRun;
using Velbelor.Windows.Services.GlobalProperties;
using Velbelor.Windows.Services.Kochava;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.Location;
using Velbelor.Windows.Services.NetworkAvailability;
using Velbelor.Windows.Services.Power;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;
using Velbelor.Windows.Services.SessionStatistics;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.Support;
using Velbelor.Windows.Services.Updater;
using Velbelor.Windows.Services.UserIP;
using Velbelor.Windows.Services.UserSettings;
using Velbelor.Windows.Services.VirtualLocation;
using Velbelor.Windows.Services.VpnOptions;
using Foundation.Common.Serialization;

namespace Velbelor.Windows.Services
{
    /// <summary>
    /// Stateless. The container drives both methods, and neither stores anything on the module.
    /// </summary>
    public sealed class ServicesModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each call maps an interface to a class the container builds once and reuses.
            // Constructor parameters of these classes are resolved from the same container.
            containerRegistry.RegisterSingleton<IAnalyticsService, AnalyticsService>();
            containerRegistry.RegisterSingleton<IApplicationSettingsService, ApplicationSettingsService>();
            containerRegistry.RegisterSingleton<IBrowserService, BrowserService>();
            containerRegistry.RegisterSingleton<ICountryNameResolver, CountryNameResolver>();
            containerRegistry.RegisterSingleton<IDynamicSpaceService, DynamicSpaceService>();
            containerRegistry.RegisterSingleton<IGdprService, GdprService>();
            containerRegistry.RegisterSingleton<IGlobalPropertiesService, GlobalPropertiesService>();
            containerRegistry.RegisterSingleton<IKochavaService, KochavaService>();
            containerRegistry.RegisterSingleton<ILinkingService, LinkingService>();
            containerRegistry.RegisterSingleton<INetworkAvailabilityChecker, NetworkAvailabilityChecker>();
            containerRegistry.RegisterSingleton<ISubscriptionService, SubscriptionService>();
            // This overload takes an array of interfaces and a single implementation type. One
            // SubscriptionService object answers for both ISubscriptionService and
            // ISubscriptionServiceInternal through this registration.
            containerRegistry.RegisterSingleton(new[] { typeof(ISubscriptionService), typeof(ISubscriptionServiceInternal) }, typeof(SubscriptionService));
            containerRegistry.RegisterSingleton<ISupportService, SupportService>();
            containerRegistry.RegisterSingleton<IUpdaterService, UpdaterService>();
            containerRegistry.RegisterSingleton<IUserIPInformationService, UserIPInformationService>();
            containerRegistry.RegisterSingleton<IUserSettingsService, UserSettingsService>();
            containerRegistry.RegisterSingleton<IVirtualLocationService, VirtualLocationService>();
            containerRegistry.RegisterSingleton<IPowerModeService, PowerModeService>();
            containerRegistry.RegisterSingleton<IConnectionService, ConnectionService>();
            containerRegistry.RegisterSingleton<IFirstRunService, FirstRunService>();
            containerRegistry.RegisterSingleton<IPrivacyPolicyUpdateService, PrivacyPolicyUpdateService>();
            containerRegistry.RegisterSingleton<IUserService, UserService>();
            containerRegistry.RegisterSingleton<IBandwidthService, BandwidthService>();
            containerRegistry.RegisterSingleton<IBandwidthResetWatcher, BandwidthResetWatcher>();
            // The daily bandwidth interface is implemented by a class with a different name stem,
            // so lookups by interface name will not find the class by matching names.
            containerRegistry.RegisterSingleton<IDailyBandwidthService, SdkDailyBandwidthService>();
            containerRegistry.RegisterSingleton<ISessionStatisticsService, SessionStatisticsService>();
            // Registers one CurrentLocationService object under both ICurrentLocationService and
            // IConnectionService. IConnectionService is also registered with ConnectionService
            // earlier in this method.
            containerRegistry.RegisterSingleton(new[] { typeof(ICurrentLocationService), typeof(IConnectionService) }, typeof(CurrentLocationService));
            containerRegistry.RegisterSingleton<IVpnOptionsInitializer, VpnOptionsInitializer>();
        }

        /// <summary>
        /// Runs after every module's RegisterTypes, so resolved services and codecs are available
        /// together from this point on.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Builds an enum codec for each type and registers it with BitCodec. This lets values
            // of DeviceLinkingStatus and BandwidthLimitState be encoded through BitCodec.
            BitCodec.RegisterCodec(BitCodec.CreateEnumCodec<DeviceLinkingStatus>());
            BitCodec.RegisterCodec(BitCodec.CreateEnumCodec<BandwidthLimitState>());
        }
    }
}
