/*
 * Backs the home screen. It turns connection-state changes, daily traffic counters,
 * bandwidth-limit states, subscription info and custom-protocol URIs into bindable properties,
 * status messages and dialogs, and it runs connect and disconnect through ConnectCommand. Unity
 * fills the services in through [Dependency] properties after construction, so the constructor
 * wires only internal pieces, and Initialize must run before events can arrive: it subscribes the
 * handlers and seeds the traffic and limit values. Connect and Disconnect each take their own
 * one-slot semaphore without waiting, so overlapping requests are dropped rather than queued. A
 * location change, or a post-connection IP equal to the pre-connection one, restarts the
 * connection by running Disconnect and then Connect.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.CustomProtocol;
using Velbelor.Windows.Interface.Models;
using Velbelor.Windows.Interface.Trial;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Tracking.Events;
using Velbelor.Windows.Interface.Tracking.VL;
using Velbelor.Windows.Interface.ViewModels.Enums;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.DynamicSpace;
using Velbelor.Windows.Services.NetworkAvailability;
using Velbelor.Windows.Services.Settings;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.Updater;
using Velbelor.Windows.Services.UserIP;
using Velbelor.Windows.Services.UserSettings;
using Velbelor.Windows.Services.VirtualLocation;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Tracking.Events;
using Foundation.Common.Web;
using Foundation.Vpn.Common;
using Literals.Common.Api;
using NLog;
using Prism.Commands;
using Prism.Regions;
using Unity;
using ScreenNames = Velbelor.Windows.Services.DynamicSpace.DynamicSpaceScreens;

namespace Velbelor.Windows.Interface.ViewModels
{
    /// <summary>
    /// Disposable because it owns two semaphores and a timer, which Dispose releases.
    /// </summary>
    internal sealed class HomeViewModel : VelbelorViewModelBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Last bandwidth-limit state applied by HandleBandwidthLimitStateChanged. The handler
        /// compares the incoming state with this value before overwriting it, so the order of those
        /// two steps matters.
        /// </summary>
        private BandwidthLimitState bandwidthLimitState;
        /// <summary>
        /// Daily traffic counters mirrored from the daily bandwidth service. Both feed
        /// IsLimitReached.
        /// </summary>
        private long consumedTraffic;
        private long trafficLimit;

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// One-slot semaphore that Connect takes with a zero timeout, so a second connect attempt
        /// made while one is running returns at once instead of waiting.
        /// </summary>
        private readonly SemaphoreSlim connectSemaphore;
        /// <summary>
        /// Kept separate from connectSemaphore, so a disconnect, such as a cancel click, can run
        /// while Connect is still awaiting ConnectionService.Start.
        /// </summary>
        private readonly SemaphoreSlim disconnectSemaphore;
        private CharacterType characterType;
        private ConnectButtonState connectButtonState;
        private UserType userType;

        /// <summary>
        /// Command fields are created lazily by their properties on first read and then reused.
        /// </summary>
        private ICommand connectCommand;
        private ICommand selectVirtualLocationCommand;
        private ICommand showMenuCommand;
        private ICommand showPrivacyPolicyCommand;
        private ICommand showSubscriptionCommand;
        private ICommand showTermsOfServiceCommand;

        /// <summary>
        /// Created disarmed in the constructor. It is armed on Connecting and disarmed on
        /// Connected, on Disconnected, on a Failed result and by Disconnect.
        /// </summary>
        private Timer connectingTimer;
        /// <summary>
        /// Disconnect sets this to true and Connect sets it to false. When the Disconnected state
        /// arrives, it decides between the plain disconnected text and the no-internet text.
        /// </summary>
        private bool isDisconnectRequested;
        /// <summary>
        /// Public IP last reported while not connected. HandleUserIPInformationChanged compares
        /// later reports against it once the tunnel is up.
        /// </summary>
        private string ipBeforeConnection;
        private DynamicSpaceType dynamicSpaceType;
        private bool isConnected;

        /// <summary>
        /// Written by HandleConnectionStateChanged and read by the timer callback, which runs on a
        /// thread-pool thread.
        /// </summary>
        private ConnectionState currentConnectionState;

        private IBandwidthService bandwidthService;
        private IDailyBandwidthService dailyBandwidthService;
        private IDialogService dialogService;
        private IUserService userService;
        private ICountryNameResolver countryNameResolver;
        private IDynamicSpaceService dynamicSpaceService;
        private IGdprService gdprService;
        private INetworkAvailabilityChecker networkAvailabilityChecker;
        private ITrialController trialController;
        private IUserIPInformationService userIPInformationService;
        private IUserSettingsService userSettingsService;
        private IUpdaterService updaterService;

        #endregion

        #region Dependencies

        /// <summary>
        /// Unity assigns this [Dependency] property, like the others, after the constructor has
        /// run, so none of them may be used from the constructor.
        /// </summary>
        [Dependency]
        internal IBandwidthService BandwidthService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => bandwidthService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => bandwidthService = value;
        }

        [Dependency]
        internal IDailyBandwidthService DailyBandwidthService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => dailyBandwidthService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => dailyBandwidthService = value;
        }

        [Dependency]
        internal IDialogService DialogService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => dialogService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => dialogService = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Has no backing field. It is true when consumed &gt;= limit, so a zero limit counts as
        /// reached even with no traffic (0 &gt;= 0), and 100 consumed against a limit of 100 is
        /// also reached.
        /// </summary>
        public bool IsLimitReached
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => ConsumedTraffic >= TrafficLimit;
        }

        public long ConsumedTraffic
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => consumedTraffic;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // SetProperty notifies only when the value changes, but IsLimitReached is raised
                // on every set because it depends on both counters.
                SetProperty(ref consumedTraffic, value);
                RaisePropertyChanged(nameof(IsLimitReached));
            }
        }

        public long TrafficLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => trafficLimit;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Same double notification as ConsumedTraffic, so a change to either counter
                // refreshes IsLimitReached.
                SetProperty(ref trafficLimit, value);
                RaisePropertyChanged(nameof(IsLimitReached));
            }
        }

        public BandwidthLimitState BandwidthLimitState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => bandwidthLimitState;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref bandwidthLimitState, value);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Shows the limit dialog for each threshold state and records the new state only at the
        /// end, which lets the NotReached branch see what the previous state was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleBandwidthLimitStateChanged(
            object sender,
            ValueEventArgs<BandwidthLimitState> e
        ) {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                $"{nameof(HomeViewModel)}.{nameof(HandleBandwidthLimitStateChanged)}. Value: {{Value}}",
                e.Value
            );

            switch (e.Value) {
                case BandwidthLimitState.NotReached:
                    // The NotReached dialog appears only when leaving FullReached. For example,
                    // FullReached -> NotReached shows it, while HalfReached -> NotReached shows
                    // nothing.
                    if (BandwidthLimitState == BandwidthLimitState.FullReached) {
                        DialogService.Show<BandwidthLimitDialog>(BandwidthLimitDialogParameters.Create(BandwidthLimitState.NotReached), false);
                    }
                    break;
                case BandwidthLimitState.HalfReached:
                    DialogService.Show<BandwidthLimitDialog>(BandwidthLimitDialogParameters.Create(BandwidthLimitState.HalfReached), false);
                    break;
                case BandwidthLimitState.ThreeQuarterReached:
                    DialogService.Show<BandwidthLimitDialog>(BandwidthLimitDialogParameters.Create(BandwidthLimitState.ThreeQuarterReached), false);
                    break;
                case BandwidthLimitState.FullReached:
                    DialogService.Show<BandwidthLimitDialog>(BandwidthLimitDialogParameters.Create(BandwidthLimitState.FullReached), false);
                    break;
                // AfterActionReported shows no dialog but is still stored below.
                case BandwidthLimitState.AfterActionReported:
                    // Do nothing
                    break;
                // Unknown values are logged as warnings and are still stored below.
                default:
                    Logger.Warn(
                        CultureInfo.InvariantCulture,
                        $"{nameof(HomeViewModel)}.{nameof(HandleBandwidthLimitStateChanged)}. Unknown bandwidth limit state code: {{BandwidthLimitState}}",
                        e.Value
                    );
                    break;
            }
            
            // Assigned after the switch on purpose; moving this above it would make the NotReached
            // check compare the new value with itself.
            BandwidthLimitState = e.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleConsumedTrafficChanged(object sender, ValueEventArgs<long> e)
        {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                $"{nameof(HomeViewModel)}.{nameof(HandleConsumedTrafficChanged)}. Value: {{Value}}",
                e.Value
            );

            // The setter also re-raises IsLimitReached.
            ConsumedTraffic = e.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleTrafficLimitChanged(object sender, ValueEventArgs<long> e)
        {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                $"{nameof(HomeViewModel)}.{nameof(HandleTrafficLimitChanged)}. Value: {{Value}}",
                e.Value
            );

            TrafficLimit = e.Value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called on every Connected state. It reads the recorded state rather than querying the
        /// service, and shows the FullReached dialog only while that recorded state is FullReached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TryShowBandwidthDialogWhenConnected()
        {
            Logger.Trace(
                $"{nameof(HomeViewModel)}.{nameof(TryShowBandwidthDialogWhenConnected)}"
            );

            if (BandwidthLimitState == BandwidthLimitState.FullReached)
            {
                var navigationParameters = BandwidthLimitDialogParameters
                    .Create(BandwidthLimitState.FullReached);
                DialogService.Show<BandwidthLimitDialog>(navigationParameters, false);
            }
        }

        #endregion


        /// <summary>
        /// Sets up only what needs no injected service: the two semaphores, the UriHandler
        /// subscription, the internal UserTypeChanged subscription and the disarmed timer. Service
        /// events are subscribed in Initialize.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HomeViewModel()
        {
            connectSemaphore = new SemaphoreSlim(1, 1);

            disconnectSemaphore = new SemaphoreSlim(1, 1);

            UriHandler.UriArrived += HandleUriArrived;

            UserTypeChanged += HandleUserTypeChanged;

            InitializeConnectingTimer();

            // The initial UI is disconnected until the connection service reports otherwise.
            ConnectButtonState = ConnectButtonState.Disconnected;

            CharacterType = CharacterType.Disconnected;

            // Starts as PartnerApp until OnNavigatedTo asks the dynamic-space service which space
            // to show.
            DynamicSpaceType = DynamicSpaceType.PartnerApp;
        }

        #region Events

        /// <summary>
        /// Private event raised by the UserType setter only on real changes. The constructor
        /// subscribes HandleUserTypeChanged to it.
        /// </summary>
        private event ValueEventHandler<UserType> UserTypeChanged;

        #endregion

        #region Dependencies

        /// <summary>
        /// Injected by Unity. Initialize subscribes to its SignedInChanged event.
        /// </summary>
        [Dependency]
        public IUserService UserService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => userService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => userService = value;
        }

        #endregion

        #region Commands

        /// <summary>
        /// ExecuteConnect decides from ConnectButtonState whether a click connects or disconnects.
        /// </summary>
        public ICommand ConnectCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => connectCommand
                ?? (connectCommand = new DelegateCommand<UIEventDescription>(ExecuteConnect));
        }

        public ICommand SelectVirtualLocationCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => selectVirtualLocationCommand
                   ?? (selectVirtualLocationCommand = new DelegateCommand<UIEventDescription>(SelectVirtualLocation));
        }

        /// <summary>
        /// Parameterless command, unlike the click-tracked commands, so no click event is tracked
        /// for it.
        /// </summary>
        public ICommand ShowPrivacyPolicyCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => showPrivacyPolicyCommand
                   ?? (showPrivacyPolicyCommand = new DelegateCommand(ShowPrivacyPolicy));
        }

        public ICommand ShowMenuCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => showMenuCommand
                   ?? (showMenuCommand = new DelegateCommand<UIEventDescription>(ShowMenu));
        }

        public ICommand ShowSubscriptionCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => showSubscriptionCommand
                   ?? (showSubscriptionCommand = new DelegateCommand<UIEventDescription>(ShowSubscription));
        }

        public ICommand ShowTermsOfServiceCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => showTermsOfServiceCommand
                   ?? (showTermsOfServiceCommand = new DelegateCommand(ShowTermsOfService));
        }
        #endregion

        /// <summary>
        /// Falls back to the unknown-country code when no location is chosen (CurrentLocation is
        /// null). It has no setter, so HandleCurrentLocationChanged raises its change notification
        /// by name.
        /// </summary>
        public string CurrentVirtualLocationCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => VirtualLocationService.CurrentLocation?.Code
                   ?? HistoricalCountry.UnknownCountryCode;
        }

        /// <summary>
        /// Set by UpdateDynamicSpace. OpenDynamicSpace switches on the same value.
        /// </summary>
        public DynamicSpaceType DynamicSpaceType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => dynamicSpaceType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref dynamicSpaceType, value);
        }

        /// <summary>
        /// Drives ExecuteConnect: Disconnected means connect, while Connecting or Connected means
        /// stop.
        /// </summary>
        public ConnectButtonState ConnectButtonState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => connectButtonState;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref connectButtonState, value);
        }

        public UserType UserType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => userType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The early return keeps UserTypeChanged from firing when the same type is
                // assigned again, for example on repeated subscription updates that all report
                // Premium.
                if (value == userType) return;

                SetProperty(ref userType, value);

                OnUserTypeChanged(value);
            }
        }

        public CharacterType CharacterType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => characterType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref characterType, value);
        }

        /// <summary>
        /// Set to true only on the Connected state and set to false by SetDisconnectedState.
        /// </summary>
        public bool IsConnected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isConnected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref isConnected, value);
        }

        #region Dependencies

        /// <summary>
        /// Injected like the other [Dependency] properties; none of these may be used before
        /// injection.
        /// </summary>
        [Dependency]
        internal ICountryNameResolver CountryNameResolver
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => countryNameResolver;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => countryNameResolver = value;
        }

        [Dependency]
        internal IDynamicSpaceService DynamicSpaceService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => dynamicSpaceService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => dynamicSpaceService = value;
        }

        [Dependency]
        internal IGdprService GdprService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => gdprService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => gdprService = value;
        }

        /// <summary>
        /// Consulted both when a Disconnected state arrives and in HandleConnectionError to choose
        /// the no-internet message.
        /// </summary>
        [Dependency]
        internal INetworkAvailabilityChecker NetworkAvailabilityChecker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => networkAvailabilityChecker;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => networkAvailabilityChecker = value;
        }

        /// <summary>
        /// Consulted on each Connected state to decide whether the trial prompt is shown.
        /// </summary>
        [Dependency]
        internal ITrialController TrialController
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => trialController;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => trialController = value;
        }

        [Dependency]
        internal IUserIPInformationService UserIPInformationService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => userIPInformationService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => userIPInformationService = value;
        }

        [Dependency]
        internal IUserSettingsService UserSettingsService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => userSettingsService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => userSettingsService = value;
        }

        [Dependency]
        internal IUpdaterService UpdaterService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => updaterService;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => updaterService = value;
        }

#endregion

        /// <summary>
        /// Subscribes every service handler and then copies the current traffic counters and limit
        /// state from the services, so the view shows correct values before the first change event.
        /// It uses the injected services, so it must run after injection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Initialize()
        {
            base.Initialize();

            EventAggregator.GetEvent<ApplicationEvents.DynamicSpaceRefreshEvent>().Subscribe(HandleDynamicSpaceRefresh);

            EventAggregator.GetEvent<ApplicationEvents.MainViewLoadedEvent>()
                .Subscribe(HandleMainViewLoaded);

            SubscriptionService.SubscriptionInfoChanged += HandleSubscriptionInfoChanged;

            VirtualLocationService.CurrentLocationChanged += HandleCurrentLocationChanged;

            ConnectionService.StateChanged += HandleConnectionStateChanged;

            UserIPInformationService.UserIPInformationChanged += HandleUserIPInformationChanged;

            UserService.SignedInChanged += HandleSignedInChanged;

            BandwidthService.BandwidthLimitStateChanged += HandleBandwidthLimitStateChanged;

            DailyBandwidthService.ConsumedChanged += HandleConsumedTrafficChanged;

            DailyBandwidthService.TrafficLimitChanged += HandleTrafficLimitChanged;

            // Seeded after the subscriptions rather than before. Each setter raises its own
            // notification plus IsLimitReached.
            ConsumedTraffic = DailyBandwidthService.Consumed;

            TrafficLimit = DailyBandwidthService.TrafficLimit;

            // Seeds the recorded limit state directly through the property, so no dialog is shown
            // for the starting state.
            BandwidthLimitState = BandwidthService.BandwidthLimitState;
        }

        /// <summary>
        /// On each navigation to this view, it re-derives UserType from the stored premium flag and
        /// picks the dynamic space again. A switch from Premium to Free here clears the virtual
        /// location through UserTypeChanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            UserType = SettingsService.IsPremium.Value ? UserType.Premium : UserType.Free;

            UpdateDynamicSpace();
        }

        /// <summary>
        /// Null-conditional calls let Dispose run even if a field was never assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            connectSemaphore?.Dispose();
            disconnectSemaphore?.Dispose();
            connectingTimer?.Dispose();
        }

        #region Subscriptions

        /// <summary>
        /// Acts only on a change to Free while a location is set. Premium users keep their chosen
        /// location.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
        {
            if (e.Value == UserType.Free && VirtualLocationService.CurrentLocation != null)
            {
                VirtualLocationService.CurrentLocation = null;
            }
        }

        /// <summary>
        /// Handles custom-protocol URIs. The scheme must match ignoring case, and the host names
        /// the command. GoPremium only brings the main window forward; UpdateSubscription refreshes
        /// the subscription, may report a purchase, and then activates the window. Any other host
        /// or scheme is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void HandleUriArrived(object sender, ValueEventArgs<Uri> e)
        {
            var u = e.Value;

            if (string.Equals(u.Scheme, CustomProtocolConstants.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(u.Host, VelbelorCommands.GoPremium, StringComparison.OrdinalIgnoreCase))
                {
                    EventAggregator.GetEvent<ApplicationEvents.ActivateMainWindowEvent>().Publish();
                }
                else if (string.Equals(u.Host, VelbelorCommands.UpdateSubscription, StringComparison.OrdinalIgnoreCase))
                {
                    // Captured before the refresh. UserType is read again after the await, so a
                    // subscription change that arrives during the refresh counts as an upgrade.
                    var lastUserType = UserType;

                    // ConfigureAwait(true) resumes on the captured synchronization context, so the
                    // settings writes and event publishing below happen there.
                    await SubscriptionService.UpdateSubscriptionInfo().ConfigureAwait(true);

                    var placement = SettingsService.PurchaseScreen.Value;

                    // A purchase is tracked only when a placement was stored and the type went
                    // from Free to Premium across the refresh. For example, Free before, Premium
                    // after and a placement stored leads to tracking, while Premium before leads
                    // to none.
                    if (!string.IsNullOrEmpty(placement)
                        && lastUserType == UserType.Free
                        && UserType == UserType.Premium)
                    {
                        var queryParams = UrlUtility.ParseQueryString(u.Query);

                        // The tracking flag in the query string is compared with the enabled value
                        // ignoring case. Any other value skips the event.
                        var trackingParamsExists = string.Equals(
                            queryParams[VelbelorWindowsTrackingConstants.QueryParams.Tracking],
                            VelbelorWindowsTrackingConstants.QueryParamValues.Enabled,
                            StringComparison.OrdinalIgnoreCase
                        );

                        if (trackingParamsExists)
                        {
                            var transactionId = queryParams[VelbelorWindowsTrackingConstants.QueryParams.TransactionId];
                            var sku = queryParams[VelbelorWindowsTrackingConstants.QueryParams.Sku];

                            var purchaseSuccessfulEvent = DataContract.Create<IPurchaseSuccessfulEvent>();
                            purchaseSuccessfulEvent.Placement = placement;
                            purchaseSuccessfulEvent.Source = EventSources.WebSite;
                            purchaseSuccessfulEvent.TransactionId = transactionId;
                            purchaseSuccessfulEvent.Sku = sku;

                            EventTracker.Track(purchaseSuccessfulEvent);
                        }
                    }

                    // The stored placement is cleared on every UpdateSubscription URI, tracked or
                    // not, so a later purchase cannot reuse it.
                    SettingsService.PurchaseScreen.Value = string.Empty;

                    EventAggregator.GetEvent<ApplicationEvents.ActivateMainWindowEvent>().Publish();
                }
            }
        }

        /// <summary>
        /// Only signing in shows a success message. Signing out produces nothing beyond the trace.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleSignedInChanged(object sender, ValueEventArgs<bool> e)
        {
            var isSignedIn = e.Value;

            Logger.Trace(
                CultureInfo.InvariantCulture,
                $"{nameof(HomeViewModel)}.{nameof(HandleSignedInChanged)}. Value: {{Value}}",
                isSignedIn
            );

            if (isSignedIn)
            {
                DialogService.ShowSuccess(VelbelorResources.SignIn_SignedIn);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleSubscriptionInfoChanged(object sender, ValueEventArgs<SubscriptionInfo> e)
        {
            // The UserType setter ignores repeats, so only real type changes reach
            // UserTypeChanged.
            UserType = e.Value.UserType;
        }

        /// <summary>
        /// Shows the first-time hint while the FirstTimeConnection flag is set. Connect clears that
        /// flag after its first successful attempt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleMainViewLoaded()
        {
            if (SettingsService.FirstTimeConnection.Value)
            {
                ShowStatusMessage(VelbelorResources.FirstTime_Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleDynamicSpaceRefresh()
        {
            // Runs UpdateDynamicSpace on a thread-pool thread, so the DynamicSpaceType
            // notification is raised from that thread.
            Task.Run(UpdateDynamicSpace);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeConnectingTimer()
        {
            // Infinite for both the due time and the period creates the timer disarmed.
            // StartConnectingTimer later arms it as a one-shot.
            connectingTimer = new Timer(
                HandleConnectingTimerElapsed,
                null,
                Timeout.Infinite,
                Timeout.Infinite
            );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleConnectingTimerElapsed(object state)
        {
            // Checks the latest stored state, so a connection that finished just before the
            // callback fired posts no message.
            if (currentConnectionState == ConnectionState.Connecting)
                ShowStatusMessage(VelbelorResources.Connection_TryingToConnect);
        }

        /// <summary>
        /// Only successful lookups count, and addresses are compared ignoring case. While not
        /// connected, the reported address is remembered. Once connected, a report equal to that
        /// address restarts the connection. For example, A is stored before connecting; after
        /// connecting, a report of A reconnects and a report of B does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void HandleUserIPInformationChanged(
            object sender,
            ValueEventArgs<UserIPInformation> args
        ) {
            Guard.NotNull(args.Value, nameof(args));

            var userIPInformation = args.Value;

            if (string.Equals(userIPInformation.Status, UserIPInformationStatuses.Success, StringComparison.OrdinalIgnoreCase))
            {
                if (ConnectionService.State != ConnectionState.Connected)
                {
                    ipBeforeConnection = userIPInformation.Query;
                }
                else if (string.Equals(userIPInformation.Query, ipBeforeConnection, StringComparison.OrdinalIgnoreCase))
                {
                    // Disconnect and Connect run in sequence. Each returns at once if its own
                    // semaphore is already held by another call.
                    await Disconnect();
                    await Connect();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void HandleCurrentLocationChanged(object sender, ValueEventArgs<VpnLocation> e)
        {
            // Always refreshes the location code binding, whatever the connection state.
            RaisePropertyChanged(nameof(CurrentVirtualLocationCode));

            // A connection that is active or still being set up is restarted, because Connect
            // reads CurrentLocation only when it starts. When disconnected, the new location is
            // simply used on the next connect.
            if (ConnectionService.State == ConnectionState.Connecting
                || ConnectionService.State == ConnectionState.Connected)
            {
                await Disconnect();

                await Connect();
            }
        }

        /// <summary>
        /// Maps connection-service states onto the button, the character, status messages and
        /// Notes. The state is stored first so the timer callback sees it. Any state other than the
        /// three handled changes only the stored state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleConnectionStateChanged(object sender, ValueEventArgs<ConnectionState> e)
        {
            var connectionState = e.Value;

            currentConnectionState = connectionState;

            switch (connectionState)
            {
                case ConnectionState.Disconnected:
                    StopConnectingTimer();
                    // A user-requested disconnect or a working network shows the plain
                    // disconnected text. An unrequested drop with no network shows the no-internet
                    // text instead.
                    var lastErrorMessage = isDisconnectRequested || NetworkAvailabilityChecker.IsNetworkAvailable
                        ? VelbelorResources.ConnectionStatus_Disconnected
                        : VelbelorResources.Connection_NoInternetConnection;
                    SetDisconnectedState(lastErrorMessage);
                    Notes = string.Empty;
                    // Refreshes the public IP after the tunnel drops. The next successful report
                    // becomes the pre-connection address.
                    UserIPInformationService.Update();
                    break;
                case ConnectionState.Connecting:
                    if (currentConnectionState == ConnectionState.Connected
                        && !ShouldKeepCharacterState())
                    {
                        CharacterType = CharacterType.Disconnected;
                    }

                    // Sets the same Connecting UI that Connect sets, so a connection started
                    // outside this view looks the same.
                    ConnectButtonState = ConnectButtonState.Connecting;

                    CharacterType = CharacterType.Connecting;

                    // Arms the 5 s timer. Reaching Connected or Disconnected first disarms it
                    // before it posts the trying-to-connect message.
                    StartConnectingTimer();

                    break;
                case ConnectionState.Connected:
                    StopConnectingTimer();
                    ShowStatusMessage(VelbelorResources.ConnectionStatus_Connected);
                    IsConnected = true;
                    ConnectButtonState = ConnectButtonState.Connected;
                    CharacterType = CharacterType.Connected;
                    // Notes shows the local connect time as HH:mm:ss and is cleared when the state
                    // becomes Disconnected.
                    Notes = $"{DateTime.Now:HH:mm:ss}";
                    // This post-connection lookup is what HandleUserIPInformationChanged compares
                    // with the pre-connection address.
                    UserIPInformationService.Update();

                    if (TrialController.NeedToShow())
                    {
                        TrialController.Show($"{DateTime.Now:HH:mm:ss}");
                    }

                    TryShowBandwidthDialogWhenConnected();

                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartConnectingTimer()
        {
            // Due time of 5000 ms and an infinite period make the timer fire once. Calling this
            // again restarts the countdown.
            connectingTimer.Change(5000, Timeout.Infinite);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopConnectingTimer()
        {
            // Disarms the timer without disposing it, so it can be armed again.
            connectingTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ShouldKeepCharacterState()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowStatusMessage(string message)
        {
            // Published through the event aggregator, so the status text is shown by whichever
            // view subscribes to it.
            EventAggregator.GetEvent<StatusEvents.StatusMessageEvent>().Publish(message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUserTypeChanged(UserType value)
        {
            UserTypeChanged?.Invoke(this, new ValueEventArgs<UserType>(value));
        }

        /// <summary>
        /// Posts the reason and resets IsConnected, the button and the character together. Connect
        /// failures, network errors and the Disconnected state all end here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDisconnectedState(string message)
        {
            ShowStatusMessage(message);
            IsConnected = false;
            ConnectButtonState = ConnectButtonState.Disconnected;
            CharacterType = CharacterType.Disconnected;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleConnectionError(string message)
        {
            // Network loss takes priority over the specific error. With no network, the error name
            // is not logged and the user sees the no-internet text; otherwise the name is logged
            // and the repair-app text is shown.
            if (!NetworkAvailabilityChecker.IsNetworkAvailable)
            {
                Logger.Error($"{nameof(HomeViewModel)}.{nameof(HandleConnectionError)}. No network available.");
                SetDisconnectedState(VelbelorResources.Connection_NoInternetConnection);
                return;
            }

            Logger.Error(
                CultureInfo.InvariantCulture,
                $"{nameof(HomeViewModel)}.{nameof(HandleConnectionError)}. Error: {{Error}}",
                message
            );
            SetDisconnectedState(VelbelorResources.Connection_RepairApp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowGdprNoticeIfNeeded()
        {
            // Marks the notice shown first, then refreshes the dynamic space and tracks the event.
            // Later calls do nothing while the service reports the notice as shown.
            if (!GdprService.WasGdprNoticeShown())
            {
                GdprService.SetGdprNoticeShown();

                UpdateDynamicSpace();

                var gdprEvent = DataContract.Create<IGdprPPTosEvent>();
                EventTracker.Track(gdprEvent);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task Connect()
        {
            // WaitAsync(0) returns false right away when another Connect holds the semaphore, and
            // this call is dropped. The finally below is reached only after a successful take, so
            // it never releases a slot it did not hold.
            if (!await connectSemaphore.WaitAsync(0))
            {
                return;
            }

            try
            {
                AnalyticsService.ScreenView($"{nameof(HomeViewModel)}.{nameof(Connect)}");

                // Runs before connecting, so the notice is handled on the first connect attempt.
                ShowGdprNoticeIfNeeded();

                // The Connecting UI is shown immediately instead of waiting for the service's
                // Connecting event.
                ConnectButtonState = ConnectButtonState.Connecting;

                CharacterType = CharacterType.Connecting;

                // Cleared so that a later unrequested drop with no network shows the no-internet
                // text.
                isDisconnectRequested = false;

                // Uses VpnLocation.Default when no location is chosen, the same null case in which
                // CurrentVirtualLocationCode shows the unknown code.
                var result = await ConnectionService.Start(
                    VirtualLocationService.CurrentLocation ?? VpnLocation.Default,
                    nameof(HomeViewModel)
                );

                switch (result)
                {
                    // On success, the UI is left to HandleConnectionStateChanged; only the
                    // first-time flag is cleared here.
                    case ConnectionAttemptResult.Success:
                        if (SettingsService.FirstTimeConnection.Value)
                        {
                            SettingsService.FirstTimeConnection.Value = false;
                        }
                        break;
                    // Tunnel, configuration and timeout errors all go through
                    // HandleConnectionError, which logs the result's name.
                    case ConnectionAttemptResult.TunnelError:
                        HandleConnectionError(nameof(ConnectionAttemptResult.TunnelError));
                        break;
                    case ConnectionAttemptResult.ConfigurationError:
                        HandleConnectionError(nameof(ConnectionAttemptResult.ConfigurationError));
                        break;
                    case ConnectionAttemptResult.Timeout:
                        HandleConnectionError(nameof(ConnectionAttemptResult.Timeout));
                        break;
                    case ConnectionAttemptResult.ServiceUnavailable:
                        Logger.Error($"{nameof(HomeViewModel)}.{nameof(Connect)}. Service connection failure.");
                        SetDisconnectedState(VelbelorResources.Connection_ServiceConnectionFailure);
                        break;
                    case ConnectionAttemptResult.Canceled:
                        Logger.Debug($"{nameof(HomeViewModel)}.{nameof(Connect)}. Connection canceled.");
                        SetDisconnectedState(VelbelorResources.ConnectionStatus_Canceled);
                        break;
                    case ConnectionAttemptResult.Failed:
                        // The timer is disarmed here because a failed attempt may never produce a
                        // Connected event that would stop it.
                        StopConnectingTimer();

                        // A failure is treated as the bandwidth cap when the service reports
                        // FullReached at that moment, and the dialog is shown directly from here.
                        if (BandwidthService.BandwidthLimitState == BandwidthLimitState.FullReached)
                        {
                            Logger.Info($"{nameof(HomeViewModel)}.{nameof(Connect)}. Bandwidth limit reached.");
                            SetDisconnectedState(VelbelorResources.Bandwidth_LimitReachedBaloonText);
                            DialogService.Show<BandwidthLimitDialog>(BandwidthLimitDialogParameters.Create(BandwidthLimitState.FullReached), false);
                        }
                        else
                        {
                            Logger.Error($"{nameof(HomeViewModel)}.{nameof(Connect)}. Failed to connect.");
                            SetDisconnectedState(VelbelorResources.Connection_FailedToConnect);
                        }
                        break;
                    default:
                        // The finally still releases the semaphore when this throws.
                        throw new NotSupportedException(
                            $"Unknown connection attempt result: {result}."
                        );
                }
            }
            finally
            {
                connectSemaphore.Release();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task Disconnect()
        {
            // Same zero-wait pattern as Connect, using its own semaphore.
            if (!await disconnectSemaphore.WaitAsync(0))
            {
                return;
            }

            try
            {
                // The screen name records whether a live connection or an in-progress attempt is
                // being stopped.
                AnalyticsService.ScreenView(
                    ConnectionService.State == ConnectionState.Connected
                        ? $"{nameof(HomeViewModel)}.{nameof(Disconnect)}"
                        : $"{nameof(HomeViewModel)}.CancelConnect"
                );

                StopConnectingTimer();

                // Set before Stop so the Disconnected state event that follows shows the plain
                // disconnected message, even with no network.
                isDisconnectRequested = true;

                var isStopped = await ConnectionService.Stop(nameof(HomeViewModel));

                // On success, only the IP is refreshed, because the UI changes through the
                // Disconnected state event. On failure, a repair message is shown and the UI state
                // is left as it was.
                if (isStopped)
                {
                    UserIPInformationService.Update();
                }
                else
                {
                    ShowStatusMessage(VelbelorResources.Connection_RepairApp);
                    Logger.Error($"{nameof(HomeViewModel)}.{nameof(Disconnect)}. Failed to disconnect.");
                }
            }
            finally
            {
                disconnectSemaphore.Release();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateDynamicSpace()
        {
            // The type comes from the service each time, and a screen view named after it is
            // logged. None logs nothing.
            DynamicSpaceType = DynamicSpaceService.GetDynamicSpaceToShow();
            switch (DynamicSpaceType)
            {
                case DynamicSpaceType.None:
                    // Do nothing
                    break;
                case DynamicSpaceType.InterstitialAds:
                    AnalyticsService.ScreenView(nameof(DynamicSpaceType.InterstitialAds));
                    break;
                case DynamicSpaceType.NativeAds:
                    AnalyticsService.ScreenView($"{nameof(ScreenNames.NativeAds)}.{nameof(ScreenNames.NativeAds.LargeInMenu)}");
                    break;
                case DynamicSpaceType.SelfPromotion:
                    AnalyticsService.ScreenView($"{nameof(ScreenNames.InternalAd)}.{nameof(ScreenNames.InternalAd.CompanyPortals)}.{nameof(ScreenNames.InternalAd.CompanyPortals.TopOfMenu)}");
                    break;
                case DynamicSpaceType.PartnerApp:
                    AnalyticsService.ScreenView($"{nameof(ScreenNames.InternalAd)}.{nameof(ScreenNames.InternalAd.PartnerApps)}.{nameof(ScreenNames.InternalAd.PartnerApps.TopOfMenu)}");
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void ExecuteConnect(UIEventDescription description)
        {
            // The button toggles. Disconnected starts a connection, and both Connecting and
            // Connected stop it, so a click while connecting cancels the attempt. The click is
            // tracked before the await.
            switch (ConnectButtonState)
            {
                case ConnectButtonState.Disconnected:
                {
                    TrackUIClickEvent(description);
                    await Connect();
                }
                    return;

                case ConnectButtonState.Connecting:
                case ConnectButtonState.Connected:
                {
                    TrackUIClickEvent(description);
                    await Disconnect();
                }
                    return;

                default:

                    // Thrown for a button state outside the three handled ones.
                    throw new NotSupportedException(
                        $"Unknown connect button state: {ConnectButtonState}."
                    );
            }
        }

        /// <summary>
        /// Logs the screen view, tracks the click and the selection event, then navigates to the
        /// location list with description.Action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectVirtualLocation(UIEventDescription description)
        {
            AnalyticsService.ScreenView(
                $"{nameof(HomeViewModel)}.{nameof(SelectVirtualLocation)}"
            );

            TrackUIClickEvent(description);

            var selectVirtualLocationEvent = DataContract.Create<ISelectVirtualLocation>();
            EventTracker.Track(selectVirtualLocationEvent);

            NavigateTo<SelectVirtualLocationView>(description.Action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowMenu(UIEventDescription description)
        {
            AnalyticsService.ScreenView(
                $"{nameof(HomeViewModel)}.{nameof(ShowMenu)}"
            );

            TrackUIClickEvent(description);

            // Navigates with description.Action, like SelectVirtualLocation.
            NavigateTo<MenuView>(description.Action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowPrivacyPolicy()
        {
            AnalyticsService.ScreenView(
                $"{nameof(HomeViewModel)}.{nameof(ShowPrivacyPolicy)}"
            );

            BrowserService.OpenUrl(new Uri(ExternalUrls.PrivacyPolicy));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowSubscription(UIEventDescription description)
        {
            AnalyticsService.ScreenView(
                $"{nameof(HomeViewModel)}.{nameof(ShowSubscription)}"
            );

            TrackUIClickEvent(description);

            // Always passes the Bandwidth reason together with the caller's placement.
            var navigationParameters = new NavigationParameters
            {
                { NavigationParameterKeys.Placement, description.Placement },
                { NavigationParameterKeys.Reason, SubscriptionReasons.Bandwidth }
            };
            NavigateTo<SubscriptionView>(navigationParameters);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowTermsOfService()
        {
            AnalyticsService.ScreenView(
                $"{nameof(HomeViewModel)}.{nameof(ShowTermsOfService)}"
            );

            BrowserService.OpenUrl(new Uri(ExternalUrls.TermsOfService));
        }

        #endregion

        /// <summary>
        /// Tracks the click and then opens the URL that matches the current dynamic space.
        /// PartnerApp and None open nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenDynamicSpace(UIEventDescription description)
        {
            TrackUIClickEvent(description);

            switch (DynamicSpaceType)
            {
                case DynamicSpaceType.None:
                    // Do nothing
                    break;
                case DynamicSpaceType.InterstitialAds:
                    AnalyticsService.ScreenView(
                        $"{nameof(ScreenNames.NativeAds)}.{nameof(ScreenNames.NativeAds.LargeInMenu)}.{nameof(ScreenNames.NativeAds.LargeInMenu.Interstitial)}"
                    );
                    BrowserService.OpenUrl(new Uri(ExternalUrls.InterstitialAds));
                    break;
                case DynamicSpaceType.NativeAds:
                    AnalyticsService.ScreenView(
                        $"{nameof(ScreenNames.InternalAd)}.{nameof(ScreenNames.InternalAd.CompanyPortals)}.{nameof(ScreenNames.NativeAds.LargeInMenu)}.{nameof(ScreenNames.NativeAds.LargeInMenu.Interstitial)}"
                    );
                    BrowserService.OpenUrl(new Uri(ExternalUrls.NativeAds));
                    break;
                case DynamicSpaceType.SelfPromotion:
                    AnalyticsService.ScreenView(
                        $"{nameof(ScreenNames.InternalAd)}.{nameof(ScreenNames.InternalAd.PartnerApps)}.{nameof(ScreenNames.NativeAds.LargeInMenu)}.{nameof(ScreenNames.NativeAds.LargeInMenu.Interstitial)}"
                    );
                    BrowserService.OpenUrl(new Uri(ExternalUrls.SelfPromotion));
                    break;
            }
        }
    }
}
