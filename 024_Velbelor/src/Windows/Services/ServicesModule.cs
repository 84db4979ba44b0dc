/*
 * Plugs the application's services into a Prism container as a module. RegisterTypes binds each
 * service interface to its implementation as a singleton, so every resolve of an interface from
 * that container returns one shared instance. OnInitialized then adds bit codecs for two enums to
 * BitCodec's static registry. Prism calls the two methods in that order when it loads the module.
 * Nothing is constructed during registration; each service is created when something first
 * resolves it.
 */
using Prism.Modularity;
using Prism.Ioc;
using Velbelor.Windows.Services.Location;
using Foundation.Common.Serialization;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Infrastructure.Extensions;

namespace Velbelor.Windows.Services
{
	public sealed class ServicesModule : IModule
	{
		/// <summary>
		/// Only records type mappings. Constructor dependencies between these services are resolved
		/// when an instance is first requested, so the order of these calls does not decide
		/// construction order.
		/// </summary>
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			containerRegistry.RegisterSingleton<Analytics.IAnalyticsService, Analytics.AnalyticsService>();
			containerRegistry.RegisterSingleton<ApplicationSettings.IApplicationSettingsService, ApplicationSettings.ApplicationSettingsService>();
			containerRegistry.RegisterSingleton<Browser.IBrowserService, Browser.BrowserService>();
			containerRegistry.RegisterSingleton<VirtualLocation.ICountryNameResolver, VirtualLocation.CountryNameResolver>();
			containerRegistry.RegisterSingleton<DynamicSpace.IDynamicSpaceService, DynamicSpace.DynamicSpaceService>();
			containerRegistry.RegisterSingleton<DynamicSpace.IGdprService, DynamicSpace.GdprService>();
			containerRegistry.RegisterSingleton<GlobalProperties.IGlobalPropertiesService, GlobalProperties.GlobalPropertiesService>();
			containerRegistry.RegisterSingleton<Kochava.IKochavaService, Kochava.KochavaService>();
			containerRegistry.RegisterSingleton<Linking.ILinkingService, Linking.LinkingService>();
			containerRegistry.RegisterSingleton<NetworkAvailability.INetworkAvailabilityChecker, NetworkAvailability.NetworkAvailabilityChecker>();
			containerRegistry.RegisterSingleton<Subscription.ISubscriptionService, Subscription.SubscriptionService>();
			// ISubscriptionService is registered a second time here, now together with
			// ISubscriptionServiceInternal and the same SubscriptionService type, using an
			// overload that takes an array of service types.
			containerRegistry.RegisterSingleton(new[] { typeof(Subscription.ISubscriptionService), typeof(Subscription.ISubscriptionServiceInternal) }, typeof(Subscription.SubscriptionService));
			containerRegistry.RegisterSingleton<Support.ISupportService, Support.SupportService>();
			containerRegistry.RegisterSingleton<Updater.IUpdaterService, Updater.UpdaterService>();
			containerRegistry.RegisterSingleton<UserIP.IUserIPInformationService, UserIP.UserIPInformationService>();
			containerRegistry.RegisterSingleton<UserSettings.IUserSettingsService, UserSettings.UserSettingsService>();
			containerRegistry.RegisterSingleton<VirtualLocation.IVirtualLocationService, VirtualLocation.VirtualLocationService>();
			containerRegistry.RegisterSingleton<Power.IPowerModeService, Power.PowerModeService>();
			containerRegistry.RegisterSingleton<Connection.IConnectionService, Connection.ConnectionService>();
			containerRegistry.RegisterSingleton<FirstRun.IFirstRunService, FirstRun.FirstRunService>();
			containerRegistry.RegisterSingleton<PrivacyPolicyUpdate.IPrivacyPolicyUpdateService, PrivacyPolicyUpdate.PrivacyPolicyUpdateService>();
			containerRegistry.RegisterSingleton<Subscription.IUserService, Subscription.UserService>();
			containerRegistry.RegisterSingleton<Bandwidth.IBandwidthService, Bandwidth.BandwidthService>();
			containerRegistry.RegisterSingleton<Bandwidth.IHardLimitService, Bandwidth.HardLimitService>();
			containerRegistry.RegisterSingleton<Bandwidth.IDailyBandwidthService, Bandwidth.DailyBandwidthService>();
			containerRegistry.RegisterSingleton<SessionStatistics.ISessionStatisticsService, SessionStatistics.SessionStatisticsService>();
			// IConnectionService, already mapped to ConnectionService above, is listed again here
			// with ICurrentLocationService and CurrentLocationService. Reordering or dropping
			// either line changes what the registry holds for that interface.
			containerRegistry.RegisterSingleton(new[] { typeof(ICurrentLocationService), typeof(Connection.IConnectionService) }, typeof(CurrentLocationService));
			containerRegistry.RegisterSingleton<VpnOptions.IVpnOptionsInitializer, VpnOptions.VpnOptionsInitializer>();
		}

		/// <summary>
		/// Prism calls this after RegisterTypes. From then on BitCodec can encode and decode
		/// DeviceLinkingStatus and BandwidthLimitState values, so code that does so must run after
		/// module initialization.
		/// </summary>
		public void OnInitialized(IContainerProvider containerProvider)
		{
			BitCodec.RegisterCodec(BitCodec.CreateEnumCodec<DeviceLinkingStatus>());
			BitCodec.RegisterCodec(BitCodec.CreateEnumCodec<BandwidthLimitState>());
		}
	}
}
