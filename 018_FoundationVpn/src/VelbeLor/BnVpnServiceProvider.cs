/*
 * Builds and wires together the VPN services this client exposes through IVpnServiceProvider. The
 * constructor creates a settings service, then a unified API client that takes its device ID from
 * those settings, and shares that one client with service discovery, user identity, account and
 * payment management. Every discovery URI gets the same app-version, device-hash and OS query
 * arguments. The Hydra VPN manager is handed the discovery manager, whose first update starts in
 * the background while the constructor carries on.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Common;
namespace Foundation.Vpn.VelbeLor
{
    /// <summary>
    /// the VelbeLorVpnService
    /// </summary>
    public sealed class BnVpnServiceProvider:IVpnServiceProvider
    {

        /// <summary>
        /// Discovery endpoints; each is decorated by GetFullHydraDiscoveryUri before it is passed
        /// to the discovery manager alongside the separate map URI.
        /// </summary>
        private static readonly string[] hydraServiceUrls =
        {
            "https://discovery-cn.service.example:3443/assignment",
            "https://discovery-east.service.example:30443/assignment",
            "https://discovery-east2.service.example:30443/assignment",
            "https://discovery-fra.service.example:30443/assignment",
            "https://info-east.service.example/sd-instances.json"
        };
        private readonly IValueProvider<Identity.UserType> _userTypeProvider;
        private readonly Settings.SettingsService _settingsService;
        private readonly Version _version;
        private readonly IVpnManager _vpnManager;
        private readonly IAccountManager _accountManager;
        private readonly IPaymentManager _paymentManager;
        

        /// <summary>
        /// Initializes a new instance of the <see cref="BnVpnServiceProvider"/> class.
        /// </summary>
        /// <param name="userTypeProvider">The user type provider.</param>
        /// <param name="hydraExecutablePathProvider"></param>
        public BnVpnServiceProvider(IValueProvider<Identity.UserType> userTypeProvider, IValueProvider<string> hydraExecutablePathProvider):base()
        {
            _version = typeof(BnVpnServiceProvider).Assembly.GetProductVersion();

            // A null userTypeProvider or hydraExecutablePathProvider fails here, before any
            // settings, client or manager is built.
            _userTypeProvider = userTypeProvider.VerifyArgumentNotNull();
            hydraExecutablePathProvider.ThrowIfNullArgument();

            // Must come before CreateApiClient, which reads the device ID through the
            // SettingsService property backed by this field; reversing the order would dereference
            // null.
            _settingsService = new Settings.SettingsService();
            var apiClient = CreateApiClient();
            var sdManager = new ServiceDiscovery.SdManager(
                apiClient,
                GetFullHydraDiscoveryUri("https://sd-map.service.example/sd/span-sd-map.json"),
                // ReSharper disable once CoVariantArrayConversion
                hydraServiceUrls.Select(GetFullHydraDiscoveryUri).ToArray()
            );

            _vpnManager = new Hydra.HydraVpnManager(
                hydraExecutablePathProvider,
                VpnSdk.DeviceHash,
                Valuable.Create(Utility.AppVersion),
                sdManager);

            // Not awaited, so the constructor returns before discovery finishes and the VPN
            // manager may start with discovery data not yet updated.
            Task.Run(async () => await sdManager.Update("VelbeLor"));
            var userIdentityProvider = new Identity.UserIdentityProvider(apiClient);
            // The account manager shares the same API client and the settings service created
            // above.
            _accountManager = new BnAccountManager(userIdentityProvider, apiClient, SettingsService);
            _paymentManager = new BnPaymentManager(apiClient);
            
        }

        /// <summary>
        /// Adds appVersion, deviceHash and operatingSystem query arguments to a discovery address
        /// and returns the resulting Uri.
        /// </summary>
        private static Uri GetFullHydraDiscoveryUri(string s)
        {
            
            var appVersion = typeof(BnVpnServiceProvider).Assembly.GetProductVersion();
            // appVersion packs major, minor and build into one number, e.g. 2.5.3 gives 20000 +
            // 500 + 3 = 20503; Version.Build is -1 when unset, so Math.Max turns 2.5 into 20500.
            return new UriBuilder(s)
                .AddQueryArgument("appVersion", appVersion.Major * 10000 + appVersion.Minor * 100 + Math.Max(appVersion.Build,0))
                .AddQueryArgument("deviceHash", VpnSdk.DeviceHash)
                .AddQueryArgument("operatingSystem", "velbelorEldavo")
                .Uri;
        }

        private UnifiedApi.UnifiedApiClient CreateApiClient()
        {
            // The device ID is read once here and wrapped as a fixed value in the client metadata.
            var deviceId = SettingsService.LoadSettings().DeviceId;
            var authToken = GetAuthToken();
            return new UnifiedApi.UnifiedApiClient(ValueProvider.Create(new Uri(Utility.EliteEndpoint)),
                GetClientMetadata(deviceId,authToken));
        }

        private static IValuable<string> GetAuthToken()
        {
            // Returns a stored value under a fixed key, defaulting to an empty string when nothing
            // is stored yet.
            return Utility.GetDataStorage().CreateValuable("azz", String.Empty);
        }

        private static UnifiedApi.ClientMetadata GetClientMetadata(string deviceId, IValuable<string> authToken)
        {
            // Language is always sent as "en", and the package name matches the operatingSystem
            // value used in discovery queries.
            return new UnifiedApi.ClientMetadata
            {
                AuthorizationToken = authToken,
                DeviceId = ValueProvider.Create(deviceId),
                DeviceHash = VpnSdk.DeviceHash,
                PackageName = "velbelorEldavo",
                LanguageCodeIso2 = ValueProvider.Create("en"),
                HardwareModel = Foundation.Common.Diagnostics.ComputerSystem.Model,
                HardwareManufacturer = Foundation.Common.Diagnostics.ComputerSystem.Manufacturer,
                OperatingSystemName = Environment.OSVersion.VersionString
            };
        }

        private IValueProvider<Identity.UserType> GetUserTypeProvider()
        {
            return _userTypeProvider;
        }
        /// <inheritdoc />
        public Settings.SettingsService SettingsService { get { return _settingsService; } }
        /// <inheritdoc />
        public Version Version { get { return _version; } }
        /// <inheritdoc />
        public IVpnManager VpnManager { get { return _vpnManager; } }
        /// <inheritdoc />
        public IAccountManager AccountManager { get { return _accountManager; } }
        /// <inheritdoc />
        public IPaymentManager PaymentManager { get { return _paymentManager; } }
    }
}
