/*
 * Drives the main VPN screen. It turns button clicks, custom-scheme URIs and events from the
 * connection, location, subscription, IP and bandwidth services into connect and disconnect calls,
 * bound UI state, tray balloons, dialogs and analytics. Connect and Disconnect each hold their own
 * one-slot semaphore and await the service call. The button, character and IsConnected states are
 * finalized by HandleConnectionServiceStateChanged when the service reports its new state, or by
 * Disappoint when an attempt fails. Services arrive by property injection, so Initialize must run
 * before the event subscriptions and bandwidth values exist. A one-shot timer armed on Connecting,
 * together with shared fields such as _disconnectedByUser, _disconnectedIP and _latestVpnState,
 * links the handlers, so the order in which they are set matters.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Diagnostics;
using Foundation.Common.Web;
using Foundation.Vpn.Common;
using NLog;
using Prism.Commands;
using Prism.Regions;
using Unity;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.CustomProtocol;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Events;
using Velbelor.Windows.Infrastructure.Events;
using Foundation.Vpn;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Tracking.VL;
using Velbelor.Windows.Interface.Trial;
using Velbelor.Windows.Interface.ViewModels.Dialogs;
using Velbelor.Windows.Interface.ViewModels.Enums;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.DynamicSpace;
using Velbelor.Windows.Services.NetworkAvailability;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.Updater;
using Velbelor.Windows.Services.UserIP;
using Velbelor.Windows.Services.UserSettings;
using Velbelor.Windows.Services.VirtualLocation;

namespace Velbelor.Windows.Interface.ViewModels
{
    /// <summary>
    ///     View model facade for the main VPN screen
    /// </summary>
    internal sealed class MainViewModel : VelbelorViewModelBase, IDisposable
    {
        /// <summary>
        /// Class-wide NLog logger used by the handlers for trace, warning and error output.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gate for Connect with an initial and maximum count of one. Connect waits on it with a
        /// zero timeout, so a second Connect while one is in progress returns at once instead of
        /// queuing.
        /// </summary>
        private readonly SemaphoreSlim _connectSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Separate gate for Disconnect with the same drop-if-busy rule. Because it is independent
        /// of the connect gate, a Disconnect can run while Connect is still awaiting
        /// ConnectionService.Start, which is how a click in the Connecting state stops an attempt.
        /// </summary>
        private readonly SemaphoreSlim _disconnectSemaphore = new SemaphoreSlim(1, 1);

        private BandwidthLimitState _bandwidthLimitState;
        /// <summary>
        /// Daily traffic already used, mirrored from DailyBandwidthService and compared against
        /// _trafficLimit by IsLimitReached.
        /// </summary>
        private long _consumedTraffic;
        private long _trafficLimit;
        /// <summary>
        /// Fallback code returned by CurrentVirtualLocationCode when no virtual location is
        /// selected, for example after a free user's location is cleared.
        /// </summary>
        private const string DefaultLocation = "US";
        private CharacterType _characterType;
        private ConnectButtonState _connectButtonState;
        private ICommand _connectCommand;
        /// <summary>
        /// One-shot timer created disarmed. StartConnectingStateTimer arms it for 5000 ms, and its
        /// callback runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private Timer _connectingStateTimer;
        /// <summary>
        /// Set true by Disconnect and false by Connect. When the Disconnected state arrives, it
        /// decides whether the user sees the plain disconnected message or the no-internet message.
        /// </summary>
        private bool _disconnectedByUser;
        /// <summary>
        /// Public IP last reported while the connection service was not Connected. It is compared
        /// against reports made while Connected to decide whether to reconnect.
        /// </summary>
        private string _disconnectedIP;
        private DynamicSpaceType _dynamicSpaceType;
        private bool _isConnected;
        /// <summary>
        /// Last state received from ConnectionService.StateChanged, written by
        /// HandleConnectionServiceStateChanged and read by the timer callback to check whether the
        /// attempt is still Connecting after 5 seconds.
        /// </summary>
        private ConnectionState _latestVpnState;
        private ICommand _selectVirtualLocationCommand;
        private ICommand _showMenuCommand;
        private ICommand _showPrivacyPolicyCommand;
        private ICommand _showSubscriptionCommand;
        private ICommand _showTermsOfServiceCommand;
        private UserType _userType;

        /// <summary>
        ///     Initialize MainViewModel instance
        /// </summary>
        public MainViewModel()
        {
            // Subscribed in the constructor rather than in Initialize, so URIs are observed as
            // soon as the instance exists.
            UriHandler.UriArrived += OnUriArrived;
            // The method group binds to the (object, ValueEventArgs<UserType>) overload of
            // OnUserTypeChanged, so every UserType change runs the location reset for free users;
            // the single-argument overload is the one that raises this event.
            UserTypeChanged += OnUserTypeChanged;
            InitConnectingStateTimer();

            // The screen starts with the disconnected button and character and the GDPR notice
            // area. The actual dynamic space is chosen later by UpdateDynamicSpaceContent, once
            // services have been injected.
            ConnectButtonState = ConnectButtonState.Disconnected;
            CharacterType = CharacterType.Disconnected;
            DynamicSpaceType = DynamicSpaceType.GdprNotice;
        }

        /// <summary>
        ///     Fires when <see cref="UserType" /> property has been changed
        /// </summary>
        private event ValueEventHandler<UserType> UserTypeChanged;

        /// <summary>
        ///     Subscription service
        /// </summary>
        [Dependency]
        public IUserService UserService { get; set; }

        /// <summary>
        ///     Command to start/stop connection
        /// </summary>
        public ICommand ConnectCommand =>
            _connectCommand ?? (_connectCommand = new DelegateCommand<UIEventDescription>(ProcessConnectButton));

        /// <summary>
        ///     Command to select virtual location
        /// </summary>
        public ICommand SelectVirtualLocationCommand =>
            _selectVirtualLocationCommand ??
            (_selectVirtualLocationCommand = new DelegateCommand<UIEventDescription>(SelectVirtualLocation));

        /// <summary>
        ///     Command to show PP
        /// </summary>
        public ICommand ShowPrivacyPolicyCommand =>
            _showPrivacyPolicyCommand ?? (_showPrivacyPolicyCommand = new DelegateCommand(ShowPrivacyPolicy));

        /// <summary>
        ///     Command to show menu
        /// </summary>
        public ICommand ShowMenuCommand =>
            _showMenuCommand ?? (_showMenuCommand = new DelegateCommand<UIEventDescription>(ShowMenu));

        /// <summary>
        ///     Command to show subscription
        /// </summary>
        public ICommand ShowSubscriptionCommand =>
            _showSubscriptionCommand ?? (_showSubscriptionCommand = new DelegateCommand<UIEventDescription>(ShowSubscription));

        /// <summary>
        ///     Command to show terms of service
        /// </summary>
        public ICommand ShowTermsOfServiceCommand =>
            _showTermsOfServiceCommand ?? (_showTermsOfServiceCommand = new DelegateCommand(ShowTermsOfService));

        /// <summary>
        ///     Current virtual location's code
        /// </summary>
        public string CurrentVirtualLocationCode
        {
            // Null-conditional chain: with no selected location, or a location whose Code is null,
            // the bound code falls back to "US".
            get { return VirtualLocationService.CurrentLocation?.Code ?? DefaultLocation; }
        }

        /// <summary>
        ///     Type of the dynamic area content
        /// </summary>
        public DynamicSpaceType DynamicSpaceType
        {
            get { return _dynamicSpaceType; }
            set { SetProperty(ref _dynamicSpaceType, value, () => DynamicSpaceType); }
        }

        /// <summary>
        ///     Connect button state
        /// </summary>
        public ConnectButtonState ConnectButtonState
        {
            get { return _connectButtonState; }
            set { SetProperty(ref _connectButtonState, value, () => ConnectButtonState); }
        }

        /// <summary>
        ///     <see cref="UserType" /> property has been changed
        /// </summary>
        public UserType UserType
        {
            get { return _userType; }
            set
            {
                // The early return keeps UserTypeChanged from firing when the same type is
                // assigned again, for example when OnNavigatedTo and OnSubscriptionInfoChanged
                // both report Premium.
                if (value == _userType)
                {
                    return;
                }

                SetProperty(ref _userType, value, () => UserType);
                OnUserTypeChanged(value);
            }
        }

        /// <summary>
        ///     Image that visualizes current state of the character
        /// </summary>
        public CharacterType CharacterType
        {
            get { return _characterType; }
            set { SetProperty(ref _characterType, value, () => CharacterType); }
        }

        /// <summary>
        ///     Indicates whether VPN connection is  active now.
        /// </summary>
        public bool IsConnected
        {
            get { return _isConnected; }
            set { SetProperty(ref _isConnected, value, () => IsConnected); }
        }

        /// <summary>
        ///     Country name resolver
        /// </summary>
        [Dependency]
        internal ICountryNameResolver CountryNameResolver { get; set; }

        /// <summary>
        ///     Dynamic space content type decider
        /// </summary>
        [Dependency]
        internal IDynamicSpaceService DynamicSpaceService { get; set; }

        /// <summary>
        ///     GDPR notice service
        /// </summary>
        [Dependency]
        internal IGdprService GdprService { get; set; }

        /// <summary>
        ///     Provides information about network availability.
        /// </summary>
        [Dependency]
        internal INetworkAvailabilityChecker NetworkAvailabilityChecker { get; set; }

        /// <summary>
        ///     Service that allows to show trial
        /// </summary>
        [Dependency]
        internal ITrialController TrialController { get; set; }

        /// <summary>
        ///     Provides information about user's IP.
        /// </summary>
        [Dependency]
        internal IUserIPInformationService UserIPInformationService { get; set; }

        /// <summary>
        ///     Dialog service
        /// </summary>
        [Dependency]
        internal IDialogService DialogService { get; set; }

        /// <summary>
        ///     User settings service
        /// </summary>
        [Dependency]
        internal IUserSettingsService UserSettingsService { get; set; }

        /// <summary>
        ///     Software updates service
        /// </summary>
        [Dependency]
        internal IUpdaterService UpdaterService { get; set; }

        /// <summary>
        ///     Bandwidth service
        /// </summary>
        [Dependency]
        internal IBandwidthService BandwidthService { get; set; }

        /// <summary>
        ///     Daily bandwidth service
        /// </summary>
        [Dependency]
        internal IDailyBandwidthService DailyBandwidthService { get; set; }

        /// <summary>
        /// Computed, not stored. It is true once consumed traffic meets or passes the limit: 500
        /// consumed against a 500 limit gives true, and with both values at their initial 0 it is
        /// also true.
        /// </summary>
        public bool IsLimitReached => ConsumedTraffic >= TrafficLimit;

        public long ConsumedTraffic
        {
            get
            {
                return _consumedTraffic;
            }
            set
            {
                SetProperty(ref _consumedTraffic, value, () => ConsumedTraffic);
                // IsLimitReached has no setter of its own, so each change to either operand raises
                // its change notification explicitly to keep bindings current.
                RaisePropertyChanged("IsLimitReached");
            }
        }

        public long TrafficLimit
        {
            get
            {
                return _trafficLimit;
            }
            set
            {
                SetProperty(ref _trafficLimit, value, () => TrafficLimit);
                // Same reason as in ConsumedTraffic: the derived flag depends on both values.
                RaisePropertyChanged("IsLimitReached");
            }
        }

        public BandwidthLimitState BandwidthLimitState
        {
            get
            {
                return _bandwidthLimitState;
            }

            set
            {
                SetProperty(ref _bandwidthLimitState, value, () => BandwidthLimitState);
            }
        }

        /// <summary>
        ///     Initialize ViewModel. This method should be called before accessing any other property or method.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Window activation refreshes the dynamic space; each window show may greet a
            // first-time user through the tray balloon.
            EventAggregator.GetEvent<MainWindowActivatedEvent>().Subscribe(OnActivated);
            EventAggregator.GetEvent<MainWindowShownEvent>().Subscribe(OnLoaded);

            // These handlers route service notifications into the bound properties, dialogs and
            // reconnect logic. Events raised before Initialize runs are not observed.
            SubscriptionService.SubscriptionInfoChanged += OnSubscriptionInfoChanged;
            VirtualLocationService.CurrentLocationChanged += VirtualLocationServiceOnCurrentLocationChanged;
            ConnectionService.StateChanged += HandleConnectionServiceStateChanged;
            UserIPInformationService.UserIPInformationChanged += OnUserIPInformationChanged;
            UserService.SignedInChanged += HandleSignedInChanged;
            BandwidthService.BandwidthLimitStateChanged += HandleBandwidthLimitStateChanged;
            DailyBandwidthService.ConsumedChanged += HandleConsumedTrafficChanged;
            DailyBandwidthService.TrafficLimitChanged += HandleTrafficLimitChanged;

            // Seed the bandwidth properties with current values, because the change handlers above
            // only fire on later changes. BandwidthLimitState is seeded without showing any
            // dialog.
            ConsumedTraffic = DailyBandwidthService.Consumed;
            TrafficLimit = DailyBandwidthService.TrafficLimit;
            BandwidthLimitState = BandwidthService.BandwidthLimitState;
        }

        /// <summary>
        ///     Refreshes user type and dynamic content when the view is shown
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // Recomputed from the stored premium flag on every navigation to this view. Going
            // through the UserType setter means a switch to Free clears the selected location.
            UserType = SettingsService.IsPremium.Value ? UserType.Premium : UserType.Free;
            UpdateDynamicSpaceContent();
        }

        private void HandleBandwidthLimitStateChanged(object sender, ValueEventArgs<BandwidthLimitState> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleBandwidthLimitStateChanged), nameof(e.Value), e.Value);

            switch (e.Value)
            {
                // The service reports Limited when bandwidth is back; the "restored" dialog shows
                // only after the limit was reached.
                case BandwidthLimitState.Limited:
                    if (BandwidthLimitState == BandwidthLimitState.Reached100Limit)
                    {
                        DialogService.Show<BandwidthLimitDialog>(BandwidthLimitDialogViewModel.CreateNavigationParameters(BandwidthLimitState.Limited));
                    }
                    break;
                case BandwidthLimitState.Reached50Limit:
                case BandwidthLimitState.Reached80Limit:
                case BandwidthLimitState.Reached100Limit:
                    // Each threshold state opens the limit dialog with that same state as its
                    // parameter. For example, Reached80Limit opens it with Reached80Limit.
                    DialogService.Show<BandwidthLimitDialog>(BandwidthLimitDialogViewModel.CreateNavigationParameters(e.Value));
                    break;
                case BandwidthLimitState.Unlimited:
                    break;
                default:
                    // Unknown enum values are logged here and still stored below.
                    Logger.Warn(CultureInfo.InvariantCulture, "{0}: Unsupported bandwidth limit state value - {1}", nameof(HandleBandwidthLimitStateChanged), e.Value);
                    break;
            }

            // The stored state is updated only after the switch. The Limited case needs
            // the previous value to show the "available again" dialog only when recovering from a
            // post-connection limit.
            BandwidthLimitState = e.Value;
        }

        private void HandleConsumedTrafficChanged(object sender, ValueEventArgs<long> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleConsumedTrafficChanged), nameof(e.Value), e.Value);
            // Assigning through the property also refreshes IsLimitReached.
            ConsumedTraffic = e.Value;
        }

        private void HandleTrafficLimitChanged(object sender, ValueEventArgs<long> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleTrafficLimitChanged), nameof(e.Value), e.Value);
            TrafficLimit = e.Value;
        }

        private void TryShowBandwidthDialogWhenConnected()
        {
            // Called on every Connected state. It shows the dialog only when the stored bandwidth
            // state is Reached100Limit, so a connection made while the limit is exhausted reports
            // it once per connect.
            Logger.Trace(nameof(TryShowBandwidthDialogWhenConnected));
            if (BandwidthLimitState == BandwidthLimitState.Reached100Limit)
            {
                var parameters = BandwidthLimitDialogViewModel.CreateNavigationParameters(BandwidthLimitState.Reached100Limit);
                DialogService.Show<BandwidthLimitDialog>(parameters);
            }
        }

        /// <summary>
        ///     Free resources
        /// </summary>
        public void Dispose()
        {
            // Releases the two gates and the connecting timer. After this, Connect, Disconnect and
            // the timer methods must not be called.
            _connectSemaphore?.Dispose();
            _disconnectSemaphore?.Dispose();
            _connectingStateTimer?.Dispose();
        }

        /// <summary>
        ///     Resets the selected virtual location when the user becomes a free user
        /// </summary>
        private void OnUserTypeChanged(object sender, ValueEventArgs<UserType> e)
        {
            // Clearing the location makes CurrentVirtualLocationCode fall back to "US" and makes
            // the next Connect use VpnLocation.Default. The null check skips the assignment when
            // nothing is selected.
            if (e.Value == UserType.Free && VirtualLocationService.CurrentLocation != null)
            {
                VirtualLocationService.CurrentLocation = null;
            }
        }

        /// <summary>
        ///     Handles url arrived event - provide navigation into a specific page through system Uri
        /// </summary>
        private async void OnUriArrived(object sender, ValueEventArgs<Uri> e)
        {
            Uri uri = e.Value;
            // Only URIs in the app's own scheme are handled, compared case-insensitively. The
            // action is taken from the host part, for example a URI whose host is check-status.
            if (!string.Equals(uri.Scheme, "velbelor", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            if (string.Equals(uri.Host, "show-main-window", StringComparison.OrdinalIgnoreCase))
            {
                EventAggregator.GetEvent<OpenMainWindowEvent>().Publish();
            }
            else if (string.Equals(uri.Host, "check-status", StringComparison.OrdinalIgnoreCase))
            {
                // Captured before the refresh so the purchase event is tracked only for a
                // Free-to-Premium transition. This relies on UserType having been updated through
                // OnSubscriptionInfoChanged by the time UpdateSubscriptionInfo completes.
                UserType oldUserType = UserType;
                await SubscriptionService.UpdateSubscriptionInfo();
                // Stored purchase placement. When it is empty or null, no purchase event is
                // tracked.
                string purchasePlacement = this.SettingsService.PurchaseScreen.Value;
                if (oldUserType == UserType.Free && UserType == UserType.Premium && !string.IsNullOrEmpty(purchasePlacement))
                {
                    // Absent query keys come back as null, so transaction_id and sku may be null
                    // in the tracked event. The reason test is case-insensitive, so
                    // reason=Purchase matches.
                    NameValueCollection parameters = System.Web.HttpUtility.ParseQueryString(uri.Query);
                    if (string.Equals(parameters["reason"], "purchase",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        var transactionId = parameters["transaction_id"];
                        var sku = parameters["sku"];
                        var purchaseSuccessfulEvent = DataContract.Create<IPurchaseSuccessfulEvent>();
                        purchaseSuccessfulEvent.Placement = purchasePlacement;
                        purchaseSuccessfulEvent.Source = "Vindicia";
                        purchaseSuccessfulEvent.TransactionId = transactionId;
                        purchaseSuccessfulEvent.Sku = sku;
                        EventTracker.Track(purchaseSuccessfulEvent);
                    }
                }
                // Cleared on every check-status, whether or not a purchase event was sent, so a
                // later status check cannot report the same purchase again.
                this.SettingsService.PurchaseScreen.Value = string.Empty;
                // Both recognized hosts end by asking the shell to show the main window.
                EventAggregator.GetEvent<OpenMainWindowEvent>().Publish();
            }
        }

        /// <summary>
        ///     Initialize timer that indicates that we are connecting to app
        /// </summary>
        private void InitConnectingStateTimer()
        {
            // Created with Timeout.Infinite as due time and period, so it never fires until
            // StartConnectingStateTimer calls Change.
            _connectingStateTimer = new Timer(ConnectingStateTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        ///     If VPN state is still <see cref="ConnectionState.Connecting" />, tells the user
        ///     that the app is still trying to connect.
        /// </summary>
        private void ConnectingStateTimerCallback(object state)
        {
            // Re-checked here because the state may have moved on during the 5 seconds. If it is
            // Connected or Disconnected by then, nothing is said.
            if (_latestVpnState == ConnectionState.Connecting)
            {
                Say(Velbelor.Windows.Interface.Common.VelbelorResources.Connection_TryingToConnect);
            }
        }

        /// <summary>
        ///     Reconnects to VPN, if user IP will change during connection process with current VPN server
        /// </summary>
        private async void OnUserIPInformationChanged(object sender, ValueEventArgs<UserIPInformation> args)
        {
            // A null value fails the check before any field is read. Reports whose Status is not
            // success, compared case-insensitively, are ignored.
            Check.NotNull(args.Value, nameof(args));
            UserIPInformation userInformation = args.Value;

            if (!string.Equals(userInformation.Status, "success", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // While not Connected, each successful report overwrites the remembered address. While
            // Connected, a report equal to that address triggers a full reconnect: address A seen
            // before connecting, then A reported again after Connected, leads to Disconnect
            // followed by Connect. A different address does nothing.
            if (ConnectionService.State != ConnectionState.Connected)
            {
                _disconnectedIP = userInformation.Query;
            }
            else if (string.Equals(userInformation.Query, _disconnectedIP, StringComparison.OrdinalIgnoreCase))
            {
                // Disconnect sets _disconnectedByUser and Connect clears it again before starting.
                // Each call drops out if its own gate is busy.
                await Disconnect();
                await Connect();
            }
        }

        private async void ProcessConnectButton(UIEventDescription description)
        {
            // The button's current state picks the action. Disconnected starts a connection, while
            // Connecting and Connected both stop, so a click during an attempt cancels it. The
            // click is tracked only for these recognized states.
            switch (ConnectButtonState)
            {
                case ConnectButtonState.Disconnected:
                    TrackUIClickEvent(description);
                    await Connect();
                    break;

                case ConnectButtonState.Connecting:
                case ConnectButtonState.Connected:
                    TrackUIClickEvent(description);
                    await Disconnect();
                    break;

                default:
                    throw new NotSupportedException(string.Format("Connect button state is not supported: {0}.", ConnectButtonState));
            }
        }

        /// <summary>
        ///     Connects </br>
        ///     Warning: we don't have guarantees that something will be done in concurrent situations.
        /// </summary>
        private async Task Connect()
        {
            // Zero timeout: the wait completes at once with false when another Connect holds the
            // gate, so overlapping clicks or reconnects are dropped without any message.
            if (!await _connectSemaphore.WaitAsync(0))
            {
                return;
            }
            try
            {
                AnalyticsService.ScreenView("connect");

                // The first connect attempt marks the GDPR notice as shown and refreshes the
                // dynamic space; later attempts skip this.
                HideGDPRNotice();

                // The UI moves to Connecting before the service is awaited. On success, the
                // Connected state event, not this method, sets the final state.
                ConnectButtonState = ConnectButtonState.Connecting;
                CharacterType = CharacterType.Connecting;
                // Cleared so that a later Disconnected state not caused by Disconnect can show the
                // no-internet message when the network is down.
                _disconnectedByUser = false;

                // With no selected location, the default VPN location is used. The "m_ui" tag is
                // the same one Disconnect passes to Stop.
                ConnectionAttemptResult connectionAttemptResult = await ConnectionService.Start(VirtualLocationService.CurrentLocation ?? VpnLocation.Default, "m_ui");

                switch (connectionAttemptResult)
                {
                    case ConnectionAttemptResult.Success:
                        // Success does not update the button or IsConnected here; that happens
                        // when StateChanged reports Connected. Only the first-time flag is
                        // cleared.
                        TryResetFirstTimeConnection();
                        break;

                    case ConnectionAttemptResult.VpnFailure:
                        // VpnFailure, UnexpectedFailure and AdapterFailure share
                        // HandleConnectionFailure, which swaps the repair message for the
                        // no-internet one when the network is down.
                        HandleConnectionFailure("Failed to start vpn connection due to internal vpn exception occured");
                        break;

                    case ConnectionAttemptResult.UnexpectedFailure:
                        HandleConnectionFailure("Failed to start vpn connection due to unexpected failure");
                        break;

                    case ConnectionAttemptResult.AdapterFailure:
                        HandleConnectionFailure("Failed to start vpn connection due to adapter failure");
                        break;

                    case ConnectionAttemptResult.ServiceFailure:
                        // Service and cancel outcomes reset the UI with their own balloon text
                        // without checking network availability.
                        Logger.Error(CultureInfo.InvariantCulture, "{0}: Failed to start vpn connection due to service connection failure.", nameof(Connect));
                        Disappoint(Velbelor.Windows.Interface.Common.VelbelorResources.Connection_ServiceConnectionFailure);
                        break;

                    case ConnectionAttemptResult.Canceled:
                        Logger.Debug("Connection attempt was canceled.");
                        Disappoint(Velbelor.Windows.Interface.Common.VelbelorResources.ConnectionStatus_Canceled);
                        break;

                    case ConnectionAttemptResult.NotConnected:
                        // Stops the 5-second reminder so the trying-to-connect balloon does not
                        // follow the refusal message.
                        StopConnectingStateTimer();

                        // The live BandwidthService state is read here, not the stored
                        // BandwidthLimitState property, to tell a refusal for an exhausted limit
                        // apart from a plain failure.
                        if (BandwidthService.BandwidthLimitState == BandwidthLimitState.Reached100Limit)
                        {
                            Logger.Info(CultureInfo.InvariantCulture, "{0}: Connection attempt has been refused because bandwidth limit is reached.", nameof(Connect));
                            Disappoint(Velbelor.Windows.Interface.Common.VelbelorResources.Bandwidth_LimitReachedBaloonText);
                            DialogService.Show<BandwidthLimitDialog>(BandwidthLimitDialogViewModel.CreateNavigationParameters(BandwidthLimitState.Reached100Limit));
                        }
                        else
                        {
                            Logger.Error("Failed to start vpn connection");
                            Disappoint(Velbelor.Windows.Interface.Common.VelbelorResources.Connection_FailedToConnect);
                        }

                        break;

                    default:
                        // An unknown result throws out of the try block; the finally block still
                        // releases the gate.
                        throw new NotSupportedException(string.Format("Connection attempt result is not supported: {0}.", connectionAttemptResult));
                }
            }
            finally
            {
                // Released on every path, including exceptions, so the next click can connect.
                _connectSemaphore.Release();
            }
        }

        /// <summary>
        /// Resets only the bound UI and shows the balloon. It does not stop or change the
        /// connection service, so it serves both after failed attempts and after a Disconnected
        /// state.
        /// </summary>
        private void Disappoint(string reason)
        {
            Say(reason);
            IsConnected = false;
            ConnectButtonState = ConnectButtonState.Disconnected;
            CharacterType = CharacterType.Disconnected;
        }

        /// <summary>
        ///     Disconnects
        /// </summary>
        private async Task Disconnect()
        {
            if (!await _disconnectSemaphore.WaitAsync(0))
            {
                return;
            }
            try
            {
                // Reported as a disconnect when the service is Connected, and as a cancel for any
                // other state, such as Connecting.
                AnalyticsService.ScreenView(ConnectionService.State == ConnectionState.Connected
                    ? "disconnect"
                    : "cancel");
                // Stops the reminder so a cancelled attempt does not later show the
                // trying-to-connect balloon.
                StopConnectingStateTimer();
                // Set before Stop is awaited, so whenever the resulting Disconnected state
                // arrives, it picks the plain disconnected text.
                _disconnectedByUser = true;

                // On a successful stop, the IP service is refreshed; a report that arrives while
                // not Connected becomes the address that OnUserIPInformationChanged compares
                // against. A failed stop leaves the UI state untouched and only suggests repairing
                // the app.
                if (await ConnectionService.Stop("m_ui"))
                {
                    UserIPInformationService.Update();
                }
                else
                {
                    Say(Velbelor.Windows.Interface.Common.VelbelorResources.Connection_RepairApp);
                    Logger.Error("Failed to stop vpn connection");
                }
            }
            finally
            {
                _disconnectSemaphore.Release();
            }
        }

        /// <summary>
        ///     Hide GDPR
        /// </summary>
        private void HideGDPRNotice()
        {
            // Once the service reports the notice as shown, later calls skip the marking, the
            // refresh and the tracking event.
            if (GdprService.WasGdprNoticeShown())
            {
                return;
            }

            GdprService.SetGdprNoticeShown();
            // Recomputed after the flag is set, so the dynamic space choice can reflect that the
            // notice has been shown.
            UpdateDynamicSpaceContent();

            var gdprEvent = DataContract.Create<IGdprPPTosEvent>();
            EventTracker.Track(gdprEvent);
        }

        /// <summary>
        ///     Show vl selection screen
        /// </summary>
        private void SelectVirtualLocation(UIEventDescription description)
        {
            // Analytics and click tracking happen before navigation; the target view receives
            // description.Action.
            AnalyticsService.ScreenView("Select VL [click]");
            TrackUIClickEvent(description);

            var selectVirtualLocation = DataContract.Create<ISelectVirtualLocation>();
            EventTracker.Track(selectVirtualLocation);

            this.NavigateTo<SelectVirtualLocationView>(description.Action);
        }

        /// <summary>
        ///     Show menu view
        /// </summary>
        private void ShowMenu(UIEventDescription description)
        {
            // Same sequence as SelectVirtualLocation: screen view, click tracking, then navigation
            // with description.Action.
            AnalyticsService.ScreenView("Menu [click]");
            TrackUIClickEvent(description);
            this.NavigateTo<MenuView>(description.Action);
        }

        /// <summary>
        ///     Show privacy policy page
        /// </summary>
        private void ShowPrivacyPolicy()
        {
            AnalyticsService.ScreenView("FreeTrial [pp]");
            BrowserService.OpenUrl(new Uri("https://www.vendor.example/privacy-policy"));
        }

        private void ShowSubscription(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Subscription [click]");
            TrackUIClickEvent(description);
            // The paywall receives the click's placement as "notes" and a bandwidth paywall type,
            // whatever the current bandwidth state.
            var parameters = new NavigationParameters();
            parameters.Add("notes", description.Placement);
            parameters.Add("type", PaywallType.Bandwidth);
            this.NavigateTo<SubscriptionView>(parameters);
        }

        /// <summary>
        ///     Show TermsOfService page
        /// </summary>
        private void ShowTermsOfService()
        {
            AnalyticsService.ScreenView("FreeTrial [tos]");
            BrowserService.OpenUrl(new Uri("https://www.vendor.example/terms"));
        }

        /// <summary>
        ///     Process clicks on social links
        /// </summary>
        private void ProcessSocial(UIEventDescription description)
        {
            TrackUIClickEvent(description);
            // Opens the page for the social item currently shown in the dynamic space. For any
            // other type, including GdprNotice, only the click is tracked.
            switch (DynamicSpaceType)
            {
                case DynamicSpaceType.LikeFacebook:
                    AnalyticsService.ScreenView("DS [facebook-like][click]");
                    BrowserService.OpenUrl(new Uri("https://facebook.com/vendorapp"));
                    break;

                case DynamicSpaceType.ShareFacebook:
                    AnalyticsService.ScreenView("DS [facebook-share][click]");
                    BrowserService.OpenUrl(new Uri("https://www.facebook.com/sharer/sharer.php?u=https%3A//www.vendor.example"));
                    break;

                case DynamicSpaceType.ShareTwitter:
                    AnalyticsService.ScreenView("DS [twitter-share][click]");
                    BrowserService.OpenUrl(new Uri("https://twitter.com/home?status=I+use+%23Velbelor+%23Free+%23VPN+to+securely+access+the+internet.+Check+it+out+here%3A+https%3A%2F%2Fwww.vendor.example"));
                    break;
            }
        }

        /// <summary>
        ///     Handles event <see cref="VirtualLocationService.CurrentLocationChanged" />
        /// </summary>
        private async void VirtualLocationServiceOnCurrentLocationChanged(object sender,
            ValueEventArgs<VpnLocation> e)
        {
            // The bound code is refreshed for every change. The reconnect happens only when a
            // connection is active or in progress, so the new location is used straight away.
            RaisePropertyChanged("CurrentVirtualLocationCode");
            if (ConnectionService.State != ConnectionState.Connecting &&
                ConnectionService.State != ConnectionState.Connected)
            {
                return;
            }

            // Disconnect then Connect, in sequence; if either gate is busy, that step is skipped.
            await Disconnect();
            await Connect();
        }

        private void HandleConnectionServiceStateChanged(object sender, ValueEventArgs<ConnectionState> e)
        {
            ConnectionState vpnState = e.Value;
            // Stored before the switch so the timer callback and later handlers see the newest
            // state.
            _latestVpnState = vpnState;

            switch (vpnState)
            {
                case ConnectionState.Disconnected:
                    StopConnectingStateTimer();

                    // Worked cases: a user disconnect gives the disconnected text; an unrequested
                    // drop with the network available also gives it; an unrequested drop with no
                    // network gives the no-internet text.
                    string reason = _disconnectedByUser || NetworkAvailabilityChecker.IsNetworkAvailable
                        ? Velbelor.Windows.Interface.Common.VelbelorResources.ConnectionStatus_Disconnected
                        : Velbelor.Windows.Interface.Common.VelbelorResources.Connection_NoInternetConnection;
                    Disappoint(reason);
                    // Notes is cleared on Disconnected and set to "after connection" on Connected.
                    Notes = string.Empty;
                    // Refreshes IP information so the next report while disconnected becomes the
                    // reference address for the reconnect check.
                    UserIPInformationService.Update();
                    break;

                case ConnectionState.Connecting:
                    if (_latestVpnState == ConnectionState.Connected && !VpnErrorOccured())
                    {
                        CharacterType = CharacterType.Disconnected;
                    }

                    // The button shows Connecting for any Connecting state, including attempts not
                    // started from this screen, and the 5-second reminder is armed.
                    ConnectButtonState = ConnectButtonState.Connecting;
                    CharacterType = CharacterType.Connecting;
                    StartConnectingStateTimer();
                    break;

                case ConnectionState.Connected:
                    // The final success state is applied here rather than in Connect, because the
                    // service reports Connected through this event.
                    StopConnectingStateTimer();
                    Say(Velbelor.Windows.Interface.Common.VelbelorResources.ConnectionStatus_Connected);
                    IsConnected = true;
                    ConnectButtonState = ConnectButtonState.Connected;
                    CharacterType = CharacterType.Connected;
                    Notes = "after connection";
                    // Refreshes IP information; a report equal to the remembered disconnected
                    // address while Connected triggers a reconnect.
                    UserIPInformationService.Update();

                    // TrialController decides after each connection whether to show the trial,
                    // with "after connection" as its placement.
                    if (TrialController.NeedToShow())
                    {
                        TrialController.Show("after connection");
                    }

                    // Runs after the trial check, and shows a dialog only for Reached100Limit.
                    TryShowBandwidthDialogWhenConnected();
                    break;
            }
        }

        private void StartConnectingStateTimer()
        {
            // One-shot: due in 5000 ms with an Infinite period, so the callback runs at most once
            // per arming; calling again restarts the 5 seconds.
            _connectingStateTimer.Change(
                5000,
                Timeout.Infinite);
        }

        private void StopConnectingStateTimer()
        {
            // Disarms the timer. A callback already running may still complete, but it re-checks
            // _latestVpnState before speaking.
            _connectingStateTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        ///     Checks connection for errors
        /// </summary>
        /// <returns>True, if an error occured</returns>
        private bool VpnErrorOccured()
        {
            return false;
        }

        /// <summary>
        ///     Update dynamic content area
        /// </summary>
        private void UpdateDynamicSpaceContent()
        {
            // The service decides which content to show. Analytics records a "turn" view for the
            // four known types; any other type only updates the property.
            DynamicSpaceType = DynamicSpaceService.GetDynamicSpaceToShow();
            switch (DynamicSpaceType)
            {
                case DynamicSpaceType.LikeFacebook:
                    AnalyticsService.ScreenView("DS [Facebook like][turn]");
                    break;

                case DynamicSpaceType.ShareFacebook:
                    AnalyticsService.ScreenView("DS [Facebook share][turn]");
                    break;

                case DynamicSpaceType.ShareTwitter:
                    AnalyticsService.ScreenView("DS [Twitter follow][turn]");
                    break;

                case DynamicSpaceType.GdprNotice:
                    AnalyticsService.ScreenView("DS [First run PP TOS][turn]");
                    break;
            }
        }

        /// <summary>
        ///     Handle <see cref="ISubscriptionService.SubscriptionInfoChanged" /> and initialize inner state
        /// </summary>
        private void OnSubscriptionInfoChanged(object sender, ValueEventArgs<SubscriptionInfo> e)
        {
            // Subscription updates go through the UserType setter, so a change raises
            // UserTypeChanged and a drop to Free clears the location.
            UserType = e.Value.UserType;
        }

        /// <summary>
        ///     Say phrase
        /// </summary>
        private void Say(string message)
        {
            // Published on the event aggregator as a TrayBalloonEvent carrying the text.
            EventAggregator.GetEvent<TrayBalloonEvent>().Publish(message);
        }

        private void OnUserTypeChanged(UserType e)
        {
            // Raised from the UserType setter after the property change; the handler subscribed in
            // the constructor receives it.
            UserTypeChanged?.Invoke(this, new ValueEventArgs<UserType>(e));
        }

        private void OnLoaded()
        {
            // The greeting repeats on each window show until TryResetFirstTimeConnection clears
            // the flag after the first successful connect.
            if (SettingsService.FirstTimeConnection.Value)
            {
                Say(Velbelor.Windows.Interface.Common.VelbelorResources.FirstTime_Message);
            }
        }

        private void OnActivated()
        {
            // Queued on the thread pool so that window activation does not wait for the dynamic
            // space service.
            Task.Run(() => UpdateDynamicSpaceContent());
        }

        /// <summary>
        ///     Handles events of the connection switcher regarding to signed in user
        /// </summary>
        private void HandleSignedInChanged(object sender, ValueEventArgs<bool> e)
        {
            bool signedIn = e.Value;

            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleSignedInChanged), nameof(signedIn), signedIn);

            // Only sign-in shows a success dialog; sign-out is logged but not shown.
            if (signedIn)
            {
                DialogService.ShowSuccess(Velbelor.Windows.Interface.Common.VelbelorResources.SignIn_SignedIn);
            }
        }

        /// <summary>
        ///     Handles connection failure
        /// </summary>
        /// <param name="logMessage">Message for error log</param>
        private void HandleConnectionFailure(string logMessage)
        {
            // Network availability overrides the specific failure. With no network, the user sees
            // the no-internet balloon, and the log message passed in is not written.
            if (!NetworkAvailabilityChecker.IsNetworkAvailable)
            {
                Logger.Error(CultureInfo.InvariantCulture,
                    "{0}: Failed to start vpn connection because internet connection is not available.",
                    nameof(HandleConnectionFailure));
                Disappoint(Velbelor.Windows.Interface.Common.VelbelorResources.Connection_NoInternetConnection);
            }
            else
            {
                Logger.Error(CultureInfo.InvariantCulture, "{0}: {1}.",
                    nameof(HandleConnectionFailure), logMessage);
                Disappoint(Velbelor.Windows.Interface.Common.VelbelorResources.Connection_RepairApp);
            }
        }

        /// <summary>
        ///     Tries to adjust flag <see cref="IUserSettingsService.FirstTimeConnection" />
        /// </summary>
        private void TryResetFirstTimeConnection()
        {
            // Neither catch rethrows, so a settings failure never turns a successful connection
            // into an error.
            try
            {
                // The flag is written only while it is still true, so later successful connects
                // perform no write.
                if (SettingsService.FirstTimeConnection.Value)
                {
                    SettingsService.FirstTimeConnection.Value = false;
                }
            }
            catch (DataAccessException ex)
            {
                Logger.Error(ex,
                    "{0}: Failed to adjust first time connection flag due to registry failure.",
                    nameof(TryResetFirstTimeConnection));
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{0}: Failed to adjust first time connection flag.",
                    nameof(TryResetFirstTimeConnection));
                // Only exceptions other than DataAccessException are also reported to
                // ExceptionPolicy.
                ExceptionPolicy.ReportException(ex);
            }
        }
    }
}
