/*
 * Builds the service's management channel by wiring persisted settings, a module-based service
 * registry and the event handlers that connect them. The constructor creates registry-backed
 * values under a "Service" subkey and registers them as value providers. It then builds the
 * registry from many modules, resolves the managers it needs and subscribes to their events.
 * Several fields are read lazily through lambdas, so the order of assignments in the constructor
 * matters. GetTimeZone supplies the IANA time zone provider registered with the VPN SDK.
 */
using NLog;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Common.NotificationChannel;
using Foundation.Common.Provisioning;
using Foundation.Common.Rpc.Limitations;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Serialization;
using Foundation.Common.Threading;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Attributes;
using Foundation.Common.Tracking.Consts;
using Foundation.Common.Tracking.Distribution.Events;
using Foundation.Common.Update.Statistics;
using Foundation.Extensions;
using Foundation.Premium;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Foundation.Vpn.Cooldown;
using Foundation.Vpn.Cooldown.Commands;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Reporting;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServiceDiscovery;
using Calnoren.Common;
using Calnoren.Common.Errors.Iq;
using Calnoren.Common.IqAccountMerge.DataModel;
using Calnoren.Common.Rpc;
using Calnoren.Common.Rpc.Id;
using Calnoren.Common.Rpc.Imc;
using Calnoren.Common.Rpc.Network;
using Calnoren.Common.Support.Review;
using Calnoren.Common.Support.Zendesk;
using Calnoren.Service.Application.TrayAppLauncher;
using Calnoren.Service.Backend;
using Calnoren.Service.Backend.Authentication;
using Calnoren.Service.Backend.Authentication.States;
using Calnoren.Service.Backend.Network;
using Calnoren.Service.Backend.Tracking;
using Calnoren.Service.Backend.Tracking.Decorators;
using Calnoren.Service.Common;
using Calnoren.Service.Configuration;
using Calnoren.Service.DataPath;
using Calnoren.Service.Diagnostics;
using Calnoren.Service.Management;
using CooldownCountersChangedEvent = Calnoren.Common.Rpc.CooldownCountersChangedEvent;
using VpnFailureReason = Foundation.Vpn.Common.VpnFailureReason;
using CooldownConnectionDeclinedEvent = Calnoren.Common.Rpc.CooldownConnectionDeclinedEvent;
using VpnTrafficCounters = Foundation.Common.Rpc.Subscription.VpnTrafficCounters;
using UserSettingUpdatedEvent = Calnoren.Common.Rpc.UserSettingUpdatedEvent;
using UninstallManager = Calnoren.Service.Update.UninstallManager;
using UpdateManager = Calnoren.Service.Update.UpdateManager;
using Calnoren.Common.Wcf;
using Foundation.Vpn.ServiceDiscovery.Events;
using Foundation.Vpn.Common.Reporting.Events;
using Foundation.Vpn.TunnelConfiguration;
using TimeZoneConverter;

namespace Calnoren.Service.Application
{
    public partial class ManagementChannelImpl: IManagementChannel, IAsyncDisposable
    {
        /// <summary>
        /// Runs all setup synchronously except the installer tracking task and the subscription
        /// query, which are started without being awaited; the constructor ends by starting update,
        /// paid upsell and native crash monitoring once every handler is attached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ManagementChannelImpl(IChannelEvents channelEvents)
        {
            // Checked first because channelEvents is only subscribed to near the end, after many
            // side effects that would otherwise have already happened.
            if (channelEvents == null)
            {
                throw new ArgumentNullException(nameof(channelEvents));
            }

            // prohibit old TLS
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Created before anything else because the exception handling set up next is given
            // this broadcaster.
            _eventsBroadcaster = new ManagementEventAsyncBroadcaster();

            InitializeExceptionHandling(_eventsBroadcaster);

            // Root container for persisted service data; it is opened below and is also passed to
            // the product instance and the registry builder.
            _rootRegistryDataContainer = new RegistryDataContainer(@"Software\Hotspot Shield\Service");
            // The lambda reads _backendFactory only when the tracker is first used, and that field
            // is assigned further down, so no event may be tracked before the backend factory is
            // created.
            _eventTracker = new LazyEventTrackerDecorator(new Lazy<IEventTracker>(() => _backendFactory.CreateEventTracker()));

            // Every persisted value below lives in this "Service" child container, not in the
            // root.
            _registryDataContainer = (RegistryDataContainer)_rootRegistryDataContainer.Open("Service");

            // Each valuable takes a registry key name and the default used when nothing is stored
            // yet.
            _wasConnected = _registryDataContainer.CreateValuable(REGISTRY_VALUE_KEY_NAME_WAS_CONNECTED, Bool.False);

            _configProvider = _registryDataContainer.CreateValuable(REGISTRY_VALUE_KEY_NAME_SUBSCRIPTION_CONFIGURATION, SubscriptionConfiguration.Undefined);
            _languageCodeIso2 = _registryDataContainer.CreateValuable<string>(REGISTRY_VALUE_KEY_NAME_LANGUAGE_CODE, Localizer.DefaultLanguageCode);
            // General and network settings use the secure variant, while the other values use
            // plain CreateValuable.
            _generalSettings = _registryDataContainer.CreateSecureValuable(GENERAL_SETTINGS_REGISTRY_KEY_NAME, new GeneralSettingsData());
            _networkSettings = _registryDataContainer.CreateSecureValuable(NETWORK_SETTINGS_REGISTRY_KEY_NAME, new NetworkSettingsData());
            // Stored status changes are detected with DataContractComparer; the proxy created
            // further down uses a different comparer for its own notifications.
            _subscriptionProvider = _registryDataContainer.CreateValuable(REGISTRY_VALUE_KEY_NAME_SUBSCRIPTION_STATUS, SubscriptionStatus.Undefined, SubscriptionStatus.DataContractComparer);
            _gdprPolicyAcceptedHolder = _registryDataContainer.CreateValuable(REGISTRY_VALUE_KEY_NAME_IS_GDPR_POLICY_ACCEPTED, Bool.False);
            _virtualLocation = _registryDataContainer.CreateValuable(REGISTRY_VALUE_KEY_NAME_VIRTUAL_LOCATION, VpnLocation.Default.Code);
            // Wraps GetTimeZone, which yields an empty string when the Windows zone has no IANA
            // mapping.
            _timeZone = ValueProvider.Create(GetTimeZone);

            // The product instance is the input the registry builder starts from.
            _productInstance = CreateProductInstance(_rootRegistryDataContainer);

            // Each value provider is registered under a key so that modules added to this registry
            // can resolve these shared values; Build produces the container from which every
            // manager below is obtained.
            var serviceRegistry = new ServiceRegistryBuilder(_productInstance)
                .Initialize()
                .RegisterBasicServices()
                .RegisterKnownValueProviders()
                .RegisterRootDataContainer(_rootRegistryDataContainer)
                .RegisterValueProvider(BaseConstants.LanguageCodeKey, _languageCodeIso2)
                .RegisterValueProvider(VpnSdkConstants.IsTrafficDivertedKey, _isTrafficDiverted)
                .RegisterValueProvider(REGISTRY_VALUE_KEY_NAME_SUBSCRIPTION_CONFIGURATION, _configProvider)
                .RegisterValueProvider(IqServiceConstants.SubscriptionStatusKey, _subscriptionProvider)
                .RegisterValueProvider(REGISTRY_VALUE_KEY_NAME_VIRTUAL_LOCATION, _virtualLocation)
                .RegisterValueProvider(IqServiceConstants.GeneralSettingsKey, _generalSettings)
                .RegisterValueProvider(IqServiceConstants.NetworkSettingsKey, _networkSettings)
                .RegisterValueProvider(REGISTRY_VALUE_KEY_NAME_WAS_CONNECTED, _wasConnected)
                .RegisterValueProvider(VpnSdkConstants.TimeZoneKey, _timeZone)
                .AddToRegistry(new Foundation.Vpn.VpnModule())
                .AddToRegistry(new Foundation.Vpn.Cooldown.CooldownModule())
                .AddToRegistry(new Calnoren.Service.DataPath.DataPathModule())
                .AddToRegistry(new Foundation.Common.NotificationChannel.NotificationChannelModule())
                .AddToRegistry(new Calnoren.Service.Backend.BackendModule())
                .AddToRegistry(new Foundation.Update.UpdateModule())
                .AddToRegistry(new Calnoren.Service.Support.SupportModule())
                .AddToRegistry(new Foundation.Premium.PremiumModule())
                .AddToRegistry(new Calnoren.Service.Configuration.UpsellModule())
                .AddToRegistry(new Foundation.NativeCrashReport.NativeCrashReportModule())
                .AddToRegistry(Foundation.Common.ModuleExtensions.Module())
                .AddToRegistry(Foundation.Common.Tracking.Distribution.ModuleExtensions.Module())
                .AddToRegistry(Foundation.Vpn.Common.ModuleExtensions.Module())
                .AddToRegistry(Foundation.Vpn.Reporting.ModuleExtensions.Module())
                .AddToRegistry(Foundation.Common.Networking.ModuleExtensions.Module())
                .AddToRegistry(Foundation.Vpn.Networking.ModuleExtensions.Module())
                .AddToRegistry(ModuleExtensions.Module())
                .AddToRegistry(Foundation.Vpn.TunnelConfiguration.ModuleExtensions.Module())
                .AddToRegistry(Foundation.Common.Tracking.ModuleExtensions.Module())
                .Build();
            _serviceRegistry = serviceRegistry;

            _configurationManager = serviceRegistry.GetInstance<IConfigurationManager>();
            _vpnConnectionManager = serviceRegistry.GetInstance<IVpnConnectionManager>();
            _serviceDiscoverer = serviceRegistry.GetInstance<IServiceDiscoverer>();
            _vpnSessionStatistic = serviceRegistry.GetInstance<IVpnSessionStatistic>();
            // Traffic counter changes from session statistics go to HandleTrafficCountersChanged.
            _vpnSessionStatistic.CountersChanged += HandleTrafficCountersChanged;

            _connectionReportPropertiesProvider = serviceRegistry.GetInstance<IConnectionReportPropertiesProvider>();
            // State, virtual location and traffic diversion changes are hooked here, before the
            // notification channel is initialized.
            _vpnConnectionManager.StateChanged += HandleVpnConnectionManagerStateChanged;
            _virtualLocation.ValueChanged += HandleVirtualLocationChanged;
            serviceRegistry.GetInstance<INetworkStateAwareness>().IsTrafficDivertedChanged += HandleIsTrafficDivertedChanged;
            InitializeNotificationChannel(serviceRegistry);

            // Created directly rather than resolved, and it must exist before the network security
            // settings are registered into it further down.
            _userSettingsManager = new UserSettingsManager();
            _serviceStateAggregator = serviceRegistry.GetInstance<IServiceStateAggregatorInternal>();
            _loggerConfiguration = serviceRegistry.GetInstance<ILoggerConfiguration>();

            _gdprPolicyAcceptedHolder.ValueChanged += HandleGdprPolicyAcceptedChanged;

            // Through this proxy HandleSubscriptionChanged is triggered according to
            // EnablementsComparer, not on every change the stored status reports.
            Valuable.CreateProxy(_subscriptionProvider, SubscriptionStatus.EnablementsComparer).ValueChanged += HandleSubscriptionChanged;

            _backendFactory = new BackendFactory(serviceRegistry);
            // The tracker is initialized right after the factory exists, so the lazy tracker can
            // be created on the startup event tracked next.
            _backendFactory.InitializeTracker();

            _eventTracker.Track(TrackingEvent.StartupApplication);

            // Started on the thread pool and not awaited, so installer tracking runs alongside the
            // rest of construction.
            Task.Run(() => TrackInstallerEventsAsync());

            _metaEventTracker = serviceRegistry.GetInstance<IMetaEventTracker>();
            _globalPropertiesEventBuilder = serviceRegistry.GetInstance<GlobalPropertiesEventBuilder>();

            _authenticationService = serviceRegistry.GetInstance<IAuthenticationService>();
            _authenticationFacade = serviceRegistry.GetInstance<AuthenticationFacade>();
            // Purchase and bandwidth facades come from the backend factory, not from the registry.
            _purchaseFacade = _backendFactory.CreatePurchaseFacade();
            _bandwidthSettingsProvider = serviceRegistry.GetInstance<IBandwidthInfoConfigurationProvider>();
            _bandwidthFacade = _backendFactory.CreateBandwidthFacade();
            // Six bandwidth facade events are routed to their own handlers.
            _bandwidthFacade.BandwidthEvent += HandleBandwidthEvent;
            _bandwidthFacade.BackendTrafficChanged += HandleBackendTrafficChanged;
            _bandwidthFacade.CooldownChanged += HandleCooldownChanged;
            _bandwidthFacade.BandwidthChanged += HandleBandwidthChanged;
            _bandwidthFacade.ProgressChanged += HandleProgressChanged;
            _bandwidthFacade.TrafficChanged += HandleTrafficChanged;
            _networkInformationService = serviceRegistry.GetInstance<IIPAddressService>();

            // Attempts auto login with the stored data before any subscription refresh is
            // requested.
            TryPerformAutoLogin(_registryDataContainer);

            // A forced subscription query runs only when the stored status says its data contract
            // needs updating; the task is not awaited and its fault is ignored.
            if (_subscriptionProvider.Value.ShouldUpdateDataContract)
            {
                _authenticationService.QuerySubscription(true).IgnoreFault();
            }

            // The same NetworkSecurityManager is queried through two interfaces, once for its user
            // settings and once for its service states.
            var networkSecurityManager = serviceRegistry.GetInstance<NetworkSecurityManager>();
            foreach (var userSetting in ((IUserSettingsProvider)networkSecurityManager).Query())
            {
                _userSettingsManager.RegisterSetting(userSetting);
            }

            foreach (var serviceState in ((IServiceStatesProvider)networkSecurityManager).Query())
            {
                _serviceStateAggregator.RegisterState(serviceState);
            }

            // The lambda reads _networkDiscoveryManager each time the state is evaluated, and that
            // field is assigned only further down in this constructor.
            var isPrimaryInterfaceValid = ValueProvider.Create<object, bool>(() => _networkDiscoveryManager.PrimaryInterface != null);
            _serviceStateAggregator.RegisterState(new ServiceState(ServiceStateKey.IsPrimaryInterfaceValid, isPrimaryInterfaceValid));

            _userStatus = serviceRegistry.GetInstance<IUserStatus>();
            _upsellRequestsManager = serviceRegistry.GetInstance<IUpsellRequestsManager>();
            // Upsell requests from the manager are routed to HandleUpsellRequested.
            _upsellRequestsManager.UpsellRequested += HandleUpsellRequested;

            // Client connections are hooked only after the managers and states above are in place.
            channelEvents.ChannelConnected += HandleClientChannelConnected;

            // Broken connections, failed connects and unexpected deaths of the VPN session each
            // get a handler.
            var vpnSessionEvents = serviceRegistry.GetInstance<IVpnSessionEvents>();
            vpnSessionEvents.ConnectionBroken += HandleConnectionBroken;
            vpnSessionEvents.FailedToConnect += HandleFailedToConnect;
            vpnSessionEvents.UnexpectedDeceased += HandleUnexpectedDeceased;

            _helpService = serviceRegistry.GetInstance<IHelpService>();
            _ticketService = serviceRegistry.GetInstance<ITicketService>();
            _reviewService = serviceRegistry.GetInstance<IReviewService>();
            _appConfigService = serviceRegistry.GetInstance<IAppConfigService>();
            _appConfigService.TrialwareStatusChanged += HandleTrialwareStatusChanged;
            // Any language code change clears the app config service.
            _languageCodeIso2.ValueChanged += (_, e) => { _appConfigService.Clear(); };
            _networkDiscoveryManager = serviceRegistry.GetInstance<INetworkDiscoveryManager>();
            _networkChangePropertiesProvider = serviceRegistry.GetInstance<INetworkChangePropertiesProvider>();

            // Update, paid upsell setup and native crash monitoring run last, after all handlers
            // are attached.
            RunUpdate(serviceRegistry);

            TrySetupPaidUpsellRequests();

            StartNativeCrashMonitoring(serviceRegistry);
        }

        /// <summary>
        /// Converts the local Windows time zone id to its IANA name, for example "Pacific Standard
        /// Time" to "America/Los_Angeles".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTimeZone()
        {
            var dotNetTimeZone = TimeZoneInfo.Local;
            // TryWindowsToIana reports failure instead of throwing, so an unmapped id goes on to
            // the warning below.
            if (TimeZoneConverter.TZConvert.TryWindowsToIana(dotNetTimeZone.Id, out var iana))
            {
                return iana;
            }

            // Logs the Windows id that could not be mapped, using invariant culture formatting.
            Logger.Warn(CultureInfo.InvariantCulture, "Failed to get IANA zone from {0}", dotNetTimeZone.Id);
            // An empty string is returned instead of null when no mapping exists.
            return string.Empty;
        }
    }
}
