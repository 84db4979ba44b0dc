using Prism.Ioc;
using Prism.Modularity;
using Vpn.Client.Infrastructure.Extensions;
using Vpn.Client.Services.Analytics;
using Vpn.Client.Services.ApplicationSettings;
using Vpn.Client.Services.Bandwidth;
using Vpn.Client.Services.Browser;
using Vpn.Client.Services.Connection;
using Vpn.Client.Services.DynamicSpace;
using Vpn.Client.Services.FirstRun;
using Vpn.Client.Services.GlobalProperties;
using Vpn.Client.Services.Kochava;
using Vpn.Client.Services.Linking;
using Vpn.Client.Services.Location;
using Vpn.Client.Services.NetworkAvailability;
using Vpn.Client.Services.Power;
using Vpn.Client.Services.PrivacyPolicyUpdate;
using Vpn.Client.Services.SessionStatistics;
using Vpn.Client.Services.Subscription;
using Vpn.Client.Services.Support;
using Vpn.Client.Services.Updater;
using Vpn.Client.Services.UserIP;
using Vpn.Client.Services.UserSettings;
using Vpn.Client.Services.VirtualLocation;
using Vpn.Client.Services.VpnOptions;
using Foundation.Common.Serialization;

namespace Vpn.Client.Services
{
    public sealed class ServicesModule : IModule
    {
        /// <summary>
        /// Every service is a singleton, so each interface resolves to one shared instance for the
        /// container's lifetime.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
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
            // Registers SubscriptionService under both the public and the internal interface in
            // one call, so both names are meant to reach a single shared instance.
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
            containerRegistry.RegisterSingleton<IDailyBandwidthService, SdkDailyBandwidthService>();
            containerRegistry.RegisterSingleton<ISessionStatisticsService, SessionStatisticsService>();
            // CurrentLocationService is listed under two interfaces in one call, like
            // SubscriptionService above.
            containerRegistry.RegisterSingleton(new[] { typeof(ICurrentLocationService), typeof(IConnectionService) }, typeof(CurrentLocationService));
            containerRegistry.RegisterSingleton<IVpnOptionsInitializer, VpnOptionsInitializer>();
        }

        /// <summary>
        /// Prism calls this after RegisterTypes. BitCodec needs a codec for each enum it encodes or
        /// decodes, so these two must be registered before any DeviceLinkingStatus or
        /// BandwidthLimitState value goes through it.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            BitCodec.RegisterCodec(BitCodec.CreateEnumCodec<DeviceLinkingStatus>());
            BitCodec.RegisterCodec(BitCodec.CreateEnumCodec<BandwidthLimitState>());
        }
    }
}
