/*
 * Drives the main window's content: a connect/disconnect button, an animated character that
 * reports status, a tray icon, a rotating promo area and a set of rule-driven popups. The
 * constructor subscribes to the VPN manager's state, location, statistics and Hydra connection
 * events; the state and error handlers hop onto the UI dispatcher and funnel into UpdateUi and
 * OnVpnStateChanged, which compare the new state with _vpnStatus before overwriting it.
 * MainControlOnLoaded must run once the control sits in a window, because it captures _mainWindow,
 * loads _settings and creates the tray icon that later state changes read. Background threads
 * refresh configuration, user identity, location labels and ping statistics, and a five-second
 * timer keeps _hasInternetAccessBeforeConnection current so Connect can decline to start without
 * internet access. Rules read from the configuration select at most one action, such as a popup,
 * survey, share or label write, and each run is counted in the database.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Common.Enums;
using Velbelor.Windows.Interface.CRF;
using Velbelor.Windows.Interface.ReportingEvents;
using Velbelor.Windows.Interface.Views.CustomControls;
using Velbelor.Windows.Logic.CRF;
using Velbelor.Windows.Logic.CRF.Actions;
using Velbelor.Windows.Logic.CRF.Events;
using Velbelor.Windows.Logic.CRF.Labels;
using Velbelor.Windows.Logic.CustomProtocol;
using Velbelor.Windows.Logic.DynamicSpace;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Web;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn;
using Foundation.Vpn.VelbeLor;
using Foundation.Vpn.VelbeLor.Configuration;
using Foundation.Vpn.VelbeLor.Database;
using Foundation.Vpn.VelbeLor.Identity;
using Foundation.Vpn.VelbeLor.Network;
using Foundation.Vpn.VelbeLor.Services;
using Foundation.Vpn.VelbeLor.Settings;
using Foundation.Vpn.Common;
using Foundation.Vpn.Hydra;
using NLog;
#pragma warning disable 1591

namespace Velbelor.Windows.Interface.Views
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Host window, captured in MainControlOnLoaded and null until then; the tray click and
        /// title-bar drag check for null, while CheckPromotions, ShowMainWindow and the tray
        /// settings item rely on loading having already happened.
        /// </summary>
        private Window _mainWindow;
        private readonly IDatabaseService _databaseService;
        /// <summary>
        /// Parsed configuration, replaced by LoadConfiguration at load and again after each
        /// background download; it stays null until the first parse, which UpdateLocationLabels and
        /// the start-up rule check test for.
        /// </summary>
        private VelbelorConfiguration _configuration;
        private readonly ConfigurationManager _configurationManager;
        /// <summary>
        /// One-shot five-second timer started on entering Connecting; StopConnectionTimer stops,
        /// disposes and clears it, so each connection attempt gets a fresh instance.
        /// </summary>
        private System.Timers.Timer _repeatTimer;
        private readonly CrfService _crfService;
        /// <summary>
        /// Holds only the most recently started location-label thread; each
        /// UpdateLocationLabelsInBackground call overwrites it without waiting for the previous
        /// thread.
        /// </summary>
        private Thread _checkUserIpAddressThread;
        /// <summary>
        /// Starts true. Disconnect sets it to whether the user asked for the stop, and
        /// HvmConnectionStarted clears it; while it is false and the OnDemand setting is on,
        /// reaching Disconnected restarts the VPN and connection tracking reports the source as
        /// on_demand.
        /// </summary>
        private readonly Valuable<bool> _reconnectOnFailedConnection;
        /// <summary>
        /// Public address seen while not connected, so it reflects the address outside the tunnel;
        /// written only by UpdateLocationLabels.
        /// </summary>
        private string _ipAddress;
        private Thread _saveApplicationStartedLabelsInDatabaseThread;
        /// <summary>
        /// Routed commands are static so a single instance identifies the command for every element
        /// that uses it; ConnectCommand is put back on ConnectButton and UnderCharacterButton
        /// whenever they should start or cancel a connection.
        /// </summary>
        public static readonly ICommand ConnectCommand = new RoutedCommand();
        public static readonly ICommand SocialCommand = new RoutedCommand();
        /// <summary>
        /// These are per-instance fields, but each name/owner pair is registered once, in the static
        /// fields below, and only assigned by the constructor.
        /// </summary>
        public DependencyProperty ConnectActionProperty, NotesProperty, SocialActionProperty, UnderCharacterActionProperty;

        /// <summary>
        /// DependencyProperty.Register throws when the same name is registered twice for one owner
        /// type, so registration sits in static initialisers that run once for the type rather than
        /// once per instance.
        /// </summary>
        private static readonly DependencyProperty
            RegisteredConnectActionProperty = DependencyProperty.Register("ConnectAction", typeof(string), typeof(MainControl)),
            RegisteredNotesProperty = DependencyProperty.Register("Notes", typeof(string), typeof(MainControl)),
            RegisteredSocialActionProperty = DependencyProperty.Register("SocialAction", typeof(string), typeof(MainControl)),
            RegisteredUnderCharacterActionProperty = DependencyProperty.Register("UnderCharacterAction", typeof(string), typeof(MainControl));
        /// <summary>
        /// The promo that CheckForDynamicSpace last chose; SocialCommandExecuted uses it to pick
        /// the link to open, and HidePrivacyPolicyAndTos acts only when it is PrivacyPolicyAndTos.
        /// Before the first check it holds the enum's default value.
        /// </summary>
        private DynamicSpaceTypes _dynamicSpaceToShow;
        private Thread _sendEvenetLables;
        /// <summary>
        /// Static, so every instance reports connection, error and statistics events to the same
        /// logger object.
        /// </summary>
        private static readonly UiEvents _uiEventLogService = new UiEvents();
        /// <summary>
        /// Last state this control has applied. OnVpnStateChanged treats it as the previous state
        /// for its transition checks and stores the new value only at the end, so code inside its
        /// switch still sees the old state.
        /// </summary>
        private VpnState _vpnStatus;
        private System.Windows.Forms.NotifyIcon _notifyIcon;
        private readonly LabelService _crfLabelService;
        private readonly SettingsService _settingsService;
        private Foundation.Vpn.VelbeLor.Settings.Settings _settings;

        /// <summary>
        /// Holder supplied by the caller; a change made through the UserType property is visible to
        /// anyone else holding the same Valuable.
        /// </summary>
        private Valuable<UserType> _userTypeValuable;
        private readonly IVpnManager _vpnManager;
        /// <summary>
        /// Refreshed every five seconds on a thread-pool thread by the refresh timer; Connect and
        /// HandleDisconnectedStatus read it to decide whether starting the VPN is worth trying.
        /// </summary>
        private bool _hasInternetAccessBeforeConnection;
        /// <summary>
        /// Kept in a field so the timer stays referenced; a System.Threading.Timer with no live
        /// reference can be garbage-collected and stop firing.
        /// </summary>
        private System.Threading.Timer _refreshTimer;
        /// <summary>
        /// Non-null only from a free user's connect until its single tick or until
        /// HandleConnectedState stops it, so the priority-connection offer is not shown after a
        /// connection completes.
        /// </summary>
        private DispatcherTimer _premiumTimer;
        /// <summary>
        /// Set by HvmError and consumed by ClearError on the next transition from Connected to
        /// Connecting.
        /// </summary>
        private OperationalError? _error;
        private HydraVirtualLocation _virtualLocation;
        /// <summary>
        /// Raised when a location change forces a disconnect and reconnect; disconnect and cancel
        /// tracking read it as the location_changed reason, and TrackConnectionStarted clears it
        /// once the new connection starts.
        /// </summary>
        private Valuable<bool> _reconnectIfConnected;
        /// <summary>
        /// Set just before StartVpn and cleared by the next state change or by a start failure;
        /// ConnectCommandExecuted ignores clicks while it is set.
        /// </summary>
        private bool _isConnectionInProgress;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainControl"/> class.
        /// </summary>
        /// <param name="userType"><see cref="UserType"/> value indicating type of the user.</param>
        public MainControl(Valuable<UserType> userType)
        {
            // Registered once for the type and exposed through each instance.
            ConnectActionProperty = RegisteredConnectActionProperty;
            NotesProperty = RegisteredNotesProperty;
            SocialActionProperty = RegisteredSocialActionProperty;
            UnderCharacterActionProperty = RegisteredUnderCharacterActionProperty;
            _databaseService = ServiceFactory.GetDatabaseService();
            _configurationManager = ConfigurationManager.GetInstance();
            _crfService = new CrfService();
            _reconnectOnFailedConnection = Valuable.Create(true);
            _ipAddress = String.Empty;
            _crfLabelService = new LabelService();
            _vpnStatus = VpnState.Disconnected;
            _settingsService = ((BnVpnServiceProvider)VpnSdk.ServiceProvider).SettingsService;
            _vpnManager = VpnSdk.ServiceProvider.VpnManager;
            _reconnectIfConnected = Valuable.Create(false);
            _userTypeValuable = userType;
            _settingsService = new SettingsService();
            // These handlers run on whichever thread the manager raises the events on, which is
            // why the state and error handlers hop to the dispatcher before touching any control.
            _vpnManager.CurrentVirtualLocationChanged += VpnManager_CurrentVirtualLocationChanged;
            _vpnManager.StateChanged += _vpnManager_StateChanged;
            _vpnManager.StatisticsChanged += _vpnManager_StatisticsChanged;
            // The cast requires the SDK's manager to be the Hydra implementation and throws
            // InvalidCastException otherwise, aborting construction; the Hydra-only events report
            // connection start, establishment, failure, access denial and operational errors.
            var hvm = (HydraVpnManager)_vpnManager;
            hvm.Error += HvmError;
            hvm.ConnectionStarted += HvmConnectionStarted;
            hvm.ConnectionEstablished += HvmConnectionEstablished;
            hvm.ConnectionFailed += HvmConnectionFailed;
            hvm.AccessDenied += HvmAccessDenied;

            // A markup parse failure is logged and swallowed, so construction carries on and named
            // elements that were not created remain null.
            try
            {
                InitializeComponent();
            }
            catch (System.Windows.Markup.XamlParseException ex)
            {
                Logger.Error(ex, "XamlParseException");
            }

            // Binding to itself lets the markup bind to ConnectAction, Notes, SocialAction and
            // UnderCharacterAction declared here.
            DataContext = this;
            // The timer's due time is zero, so the first internet check starts on a pool thread
            // right after construction; until it completes the flag is still false.
            PeriodicallyCheckPingMethod();
            // Character is a named element, so this subscription has to come after
            // InitializeComponent.
            Character.ConnectedAnimationCompleted += Character_ConnectedAnimationCompleted;
        }

        private void _vpnManager_StatisticsChanged(object sender, ValueEventArgs<VpnStatistics> e)
        {
            // Forwarded on the raising thread with no UI work, so no dispatcher hop is needed.
            _uiEventLogService.OnVpnStatusChanged(e.Value);
        }

        /// <summary>
        /// Gets or sets user action.
        /// </summary>
        /// <value>User action.</value>
        public string ConnectAction
        {
            set => SetValue(ConnectActionProperty, value);
            get => (string)GetValue(ConnectActionProperty);
        }

        /// <summary>
        /// Gets or sets social action.
        /// </summary>
        /// <value>Social action.</value>
        public string SocialAction
        {
            set => SetValue(SocialActionProperty, value);
            get => (string)GetValue(SocialActionProperty);
        }

        /// <summary>
        /// Short status tag: empty when disconnected, connected once connected, and connect_clicked
        /// after the premium timer fires.
        /// </summary>
        public string Notes
        {
            set => SetValue(NotesProperty, value);
            get => (string)GetValue(NotesProperty);
        }

        /// <summary>
        /// Gets or sets user action under the character.
        /// </summary>
        /// <value>Under character action.</value>
        public string UnderCharacterAction
        {
            set => SetValue(UnderCharacterActionProperty, value);
            get => (string)GetValue(UnderCharacterActionProperty);
        }

        /// <summary>
        /// Gets or sets user type.
        /// </summary>
        /// <value>The user type.</value>
        private UserType UserType
        {
            // The setter also publishes a global analytics property, mapping Free to Free and
            // every other user type to Premium.
            get => _userTypeValuable.Value;
            set
            {
                _userTypeValuable.Value = value;
                GprHelpers.AddGlobalProperty("UserType", _userTypeValuable.Value == UserType.Free ? "Free" : "Premium");
            }
        }

        private void VpnManager_CurrentVirtualLocationChanged(object sender,
            ValueEventArgs<IVirtualLocation> e)
        {
            // A null location passes through the cast unchanged and means no explicit location was
            // chosen.
            VirtualLocationChanged((HydraVirtualLocation)e.Value);
        }

        private Uri GetFlagUri(string countryCode)
        {
            // Formats with the invariant culture so the path never depends on the user's locale;
            // for code DE the path ends in Flags/DE.png.
            return AssetsHelpers.GetResourcePath(String.Format(
                CultureInfo.InvariantCulture,
                "Resources/Images/SelectVirtualLocationButton/Flags/{0}.png",
                countryCode));
        }

        private void VirtualLocationChanged(HydraVirtualLocation location)
        {
            // Null falls back to the localized select-location text and the fastest flag;
            // MainControlOnLoaded passes null to set that initial look.
            _virtualLocation = location;
            Invoke(SelectVirtualLocationButton.Dispatcher, () =>
            {
                SelectVirtualLocationButton.Text = location?.Title ??
                                                   VelbelorResources.Location_SelectVirtualLocation;
                SelectVirtualLocationButton.Icon = location != null
                    ? GetFlagUri(location.Code).OriginalString
                    : AssetsHelpers
                        .GetResourcePath("Resources/Images/SelectVirtualLocationButton/Flags/fastest.png")
                        .OriginalString;
            });
            // A location change while connected or connecting restarts the tunnel. The flag is
            // raised first so the cancel or disconnect and the next connection start carry the
            // location_changed reason, and Disconnect(false) leaves _reconnectOnFailedConnection
            // false.
            if (_vpnStatus == VpnState.Connected || _vpnStatus == VpnState.Connecting)
            {
                _reconnectIfConnected.Value = true;
                Invoke(Dispatcher, () =>
                {
                    Disconnect(false);
                    Connect();
                });
            }
        }

        private static void Invoke(Dispatcher dispatcher, Action action)
        {
            // Runs the action inline when already on the dispatcher's thread and otherwise blocks
            // on a synchronous Invoke, so the caller sees the work finished either way.
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Handles the AccessDenied event of the Hydra VPN manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void HvmAccessDenied(object sender, EventArgs e)
        {
            // Queued with BeginInvoke so the raising thread is not held while the modal message
            // box at the end waits for the user.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                _uiEventLogService.OnError("Access denied error");
                StopConnectionTimer();
                Character.CharacterType = CharacterType.Error;
                UpdateUi(VpnState.Disconnected);

                MessageBox.Show(_mainWindow, "Access denied while requesting connection.", "Velbelor",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }));
        }

        /// <summary>
        /// Starts the periodic internet access check.
        /// </summary>
        private void PeriodicallyCheckPingMethod()
        {
            // Period 5 000 ms repeats the check every five seconds for the control's lifetime on
            // pool threads, so the callback must not touch UI elements.
            _refreshTimer = new System.Threading.Timer(RefreshWork, null, 0,
                5 * 1000);
        }

        private void CheckForInternetAccess()
        {
            var networkService = new NetworkService();
            // A synchronous check; a slow network only delays the pool thread, and because
            // System.Threading.Timer does not wait for a previous callback, ticks can overlap.
            _hasInternetAccessBeforeConnection = networkService.CheckForInternetAccessSync();
        }

        /// <summary>
        /// Handles the ConnectionFailed event of the Hydra VPN manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        private void HvmConnectionFailed(object sender, ValueEventArgs<string> e)
        {
            string log = e.Value;
            string error = string.Empty;
            Logger.Info(CultureInfo.InvariantCulture, "ConnectionFailed log: {0} error: {1}", log, error);

            _uiEventLogService.OnError(error);
            // The connection timer is stopped on the raising thread before the UI hop, so a
            // pending trying-to-connect message is cancelled before the error state is drawn.
            StopConnectionTimer();
            // Synchronous Invoke blocks the raising thread until the error pose and the
            // disconnected UI have been applied.
            Dispatcher.Invoke(() =>
            {
                Character.CharacterType = CharacterType.Error;
                UpdateUi(VpnState.Disconnected);
            });
        }

        private void HvmConnectionEstablished(object sender, ValueEventArgs<ConnectionInfo> e)
        {
            Logger.Info("Connection established " + e.Value);

            // Only logging and tracking happen here on the raising thread; the visual switch to
            // connected comes through the StateChanged path.
            _uiEventLogService.OnConnectedToNewServer(e.Value);
        }

        /// <summary>
        /// Handles the ConnectionStarted event of the Hydra VPN manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        private void HvmConnectionStarted(object sender, ValueEventArgs<string> e)
        {
            Logger.Info($"connection started with vpn server ip: {e.Value}");

            // Tracking runs before the flag is cleared because GetConnectionSource reads it; once
            // cleared, a later drop into Disconnected counts as not user-initiated, which lets
            // on-demand mode restart the VPN.
            TrackConnectionStarted(e.Value);
            _reconnectOnFailedConnection.Value = false;
        }

        private void TrackConnectionStarted(string vpnServerIpAddressFromLog)
        {
            string connectionSource = GetConnectionSource();
            string reason = null;
            // The location_changed reason is reported only once: the flag is reset here, so the
            // following connection start gets a null reason.
            if (_reconnectIfConnected.Value)
            {
                reason = "location_changed";
                _reconnectIfConnected.Value = false;
            }

            _uiEventLogService.OnConnectionStarted(vpnServerIpAddressFromLog, connectionSource, reason);
        }

        public void ReloadSettings()
        {
            // Replaces _settings with a fresh load, discarding any unsaved in-memory changes;
            // UpdateUserIdentity calls it first so its edits start from the stored values.
            _settings = _settingsService.LoadSettings();
        }

        /// <summary>
        /// Handles the Error event of the Hydra VPN manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        private void HvmError(object sender, ValueEventArgs<OperationalError> e)
        {
            var operationalError = e.Value;
            // Remembered so ClearError can tell that the next Connected-to-Connecting transition
            // follows an error.
            _error = operationalError;
            Logger.Info(CultureInfo.InvariantCulture, "OperationalError happened while connecting to server.{0}", operationalError);
            _uiEventLogService.OnOperationalError(operationalError);
            // The UI reset runs synchronously on the dispatcher; the character's own dispatcher
            // call then runs inline when it is the same thread.
            Dispatcher.Invoke(() =>
            {
                UpdateUi(VpnState.Disconnected);
                StopConnectionTimer();
                Character.Dispatcher.Invoke(() => Character.CharacterType = CharacterType.Error);
            });
            // Location labels are refreshed on a new background thread started from the raising
            // thread.
            UpdateLocationLabelsInBackground();
        }

        /// <summary>
        /// Returns true only when an error was pending, and consumes it, so a second call returns
        /// false. Example: after HvmError, the first Connected-to-Connecting transition gets true
        /// and skips the stop pose.
        /// </summary>
        private bool ClearError()
        {
            if (!_error.HasValue)
            {
                return false;
            }

            _error = null;
            return true;
        }

        private string GetConnectionSource()
        {
            // Reads _settings without a null check, so callers depend on MainControlOnLoaded
            // having loaded settings.
            if (!_reconnectOnFailedConnection.Value && _settings.OnDemand)
            {
                return "on_demand";
            }

            return "manual";
        }

        /// <summary>
        /// Handles the StateChanged event of the _vpnManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data holding the new state.</param>
        private void _vpnManager_StateChanged(object sender, ValueEventArgs<VpnState> e)
        {
            // Notifications repeating the state already applied are dropped before any UI work; a
            // real change also clears the in-progress flag so the connect command accepts clicks
            // again.
            if (_vpnStatus == e.Value)
            {
                return;
            }
            _isConnectionInProgress = false;
            // Invoke blocks the manager's thread until the UI has handled the new state.
            Dispatcher.Invoke(() => OnVpnStateChanged(e.Value));
        }

        private void OnVpnStateChanged(VpnState state)
        {
            // UpdateUi runs first, then the switch compares the incoming state with _vpnStatus,
            // which still holds the previous state until the final assignment. Reconnecting
            // matches no case here, so only UpdateUi reacts to it before it is stored.
            UpdateUi(state);
            switch (state)
            {
                case VpnState.Disconnected:
                    // Connecting straight to Disconnected is reported as a failure only when the
                    // user did not ask for the stop; a user cancel sets the flag true in
                    // Disconnect, and HvmConnectionStarted clears it, so a drop after start is
                    // reported.
                    if (_vpnStatus == VpnState.Connecting && !_reconnectOnFailedConnection.Value)
                    {
                        _uiEventLogService.OnError("Connection failed");
                    }

                    // Only a drop from Connected produces a disconnect event; the location reason
                    // is read without clearing the flag, which TrackConnectionStarted clears on
                    // the next start.
                    if (_vpnStatus == VpnState.Connected)
                    {
                        string connectionSource = GetConnectionSource();
                        string reason = _reconnectIfConnected.Value ? "location_changed" : null;
                        _uiEventLogService.OnDisconnected(connectionSource, reason);
                    }

                    Notes = string.Empty;
                    Character.Dispatcher.Invoke(() => Character.CharacterType = CharacterType.Stop);
                    UpdateLocationLabelsInBackground();
                    break;
                case VpnState.Connecting:
                    // Going from Connected to Connecting with no pending error shows the stop pose
                    // before the connecting one. Because && short-circuits, ClearError runs only
                    // when the previous state is Connected, so an error recorded before a
                    // Disconnected-to-Connecting move stays pending.
                    if (_vpnStatus == VpnState.Connected && !ClearError())
                    {
                        Character.Dispatcher.Invoke(() => Character.CharacterType = CharacterType.Stop);
                    }

                    Character.Dispatcher.Invoke(() => Character.CharacterType = CharacterType.Connecting);
                    // If the state is still Connecting when this five-second timer fires, the
                    // character says it is still trying.
                    StartConnectionTimer();
                    break;
                case VpnState.Connected:
                    Character.Dispatcher.Invoke(() => Character.CharacterType = CharacterType.Connected);
                    Notes = "connected";
                    UpdateLocationLabelsInBackground();
                    DownloadConfigurationInBackground();
                    // Free users may get the free-trial prompt on a successful connection, limited
                    // by CheckPromotions to once a day.
                    if (UserType == UserType.Free)
                    {
                        CheckPromotions();
                    }

                    break;
            }

            _vpnStatus = state;
        }

        private void CheckPromotions()
        {
            // The trial window is shown only when at least one full day separates DateTime.UtcNow
            // from the stored last-shown date. Example: 23 hours gives TotalDays about 0.96, so
            // nothing happens; 25 hours gives about 1.04 and the window appears. The main window
            // is hidden while the modal dialog is open and shown again after.
            DateTime lastShown = FreeTrialWindow.GetFreeTrialLastShownDate();
            var now = DateTime.UtcNow;
            TimeSpan elapsed = now - lastShown;

            if (elapsed.TotalDays < 1)
            {
                return;
            }
            var freeTrialWindow = new FreeTrialWindow("connected");

            _mainWindow.Hide();
            freeTrialWindow.ShowDialog();
            _mainWindow.Show();
        }

        public void MainControlOnLoaded()
        {
            // Order matters: the window is captured first for positioning and dialogs, settings
            // are loaded before UserType, the tray icon and UpdateUi read them, and the tray icon
            // must exist before UpdateUi swaps its image.
            _mainWindow = Window.GetWindow(this);
            VirtualLocationChanged(null);
            Helpers.SendAnalyticsEvent(string.Format("windows {0}", Utility.AppVersion));
            // The updater thread blocks until the updater process exits, so it runs as a
            // background thread.
            StartUpdaterInBackground();

            _settings = _settingsService.LoadSettings();

            Character.Dispatcher.Invoke(() => Character.IsPremium = _settings.IsPremium);

            // Setting the property also publishes the user type as a global analytics property.
            UserType = _settings.IsPremium ? UserType.Premium : UserType.Free;

            InitNotifyIcon();

            // true moves the window to the bottom-right corner of the work area; later identity
            // refreshes pass false and only update the Go Premium button.
            UpdateMainControlPositionAndVisibility(true);

            // The download runs on a thread, while LoadConfiguration parses whatever configuration
            // is already available so _configuration is set at once; the download thread parses
            // again when it finishes.
            DownloadConfigurationInBackground();
            LoadConfiguration();

            _crfService.OnLabelsAndEventsSent += OnLabelsAndEventsSent;

            // Gives the disconnected look and greeting. The on-demand restart inside cannot fire
            // here, because _reconnectOnFailedConnection still holds its initial true.
            UpdateUi(VpnState.Disconnected);

            ConnectButton.Content = VelbelorResources.ConnectButton_Connect.ToUpper();
            ConnectAction = "connect";
            // Starts a foreground thread that seeds labels and may run one configured rule.
            SaveApplicationStartedLabelsInDatabase();
            AnimateDynamicSpace();
            SendAllLabelsAndEventsInBackground();

            // Subscribed only after the window and settings exist, because the handler reads
            // UserType and shows the window.
            UriHandler.UriArrived += UriHandlerOnUriArrived;
        }

        private void OnLabelsAndEventsSent(NetworkResult result)
        {
        }

        private void UriHandlerOnUriArrived(object sender, ValueEventArgs<Uri> e)
        {
            // Only velbelor URIs with host "refresh" are handled. Everything else is ignored.
            if (!string.Equals(e.Value.Scheme, "velbelor"))
            {
                return;
            }

            if (string.Equals(e.Value.Host, "refresh"))
            {
                // The user type is captured before the identity refresh so that a Free-to-Premium
                // change can be detected; purchase tracking happens only on that change and only
                // when a purchase screen was recorded.
                UserType oldUserType = UserType;
                UpdateUserIdentity();

                if (oldUserType == UserType.Free &&
                    UserType == UserType.Premium &&
                    GprHelpers.PurchaseScreen != null)
                {
                    NameValueCollection query = UrlUtility.ParseQueryString(e.Value.Query);
                    // The result value is compared case-insensitively. Example: a query with
                    // result=SUCCESS, product=p1 and tid=t9 tracks a purchase with product p1 and
                    // tid t9.
                    if (string.Equals(query["result"], "success", StringComparison.OrdinalIgnoreCase))
                    {
                        string sku = query["product"];
                        string transactionId = query["tid"];

                        GprHelpers.TrackEvent("Purchase", new Dictionary<string, object>
                        {
                            { "PurchaseScreen", GprHelpers.PurchaseScreen },
                            { "ProductSku", "Windows" },
                            { "product", sku },
                            { "tid", transactionId }
                        });
                    }

                    // Cleared after any detected upgrade, successful result or not, so a later
                    // refresh does not report the same screen again.
                    GprHelpers.PurchaseScreen = null;
                }

                // The identity refresh above ran synchronously on the thread that raised the URI
                // event; only showing the window is queued to the dispatcher.
                Dispatcher.BeginInvoke(new Action(ShowMainWindow));
            }
        }

        private void ShowMainWindow()
        {
            // Restoring from minimized before Activate lets the window come to the front.
            _mainWindow.Show();
            _mainWindow.WindowState = WindowState.Normal;
            _mainWindow.Activate();
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the title bar.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops other handlers from reacting to the press; DragMove
            // requires the left button to be down, which this handler's event guarantees.
            e.Handled = true;
            _mainWindow?.DragMove();
        }

        /// <summary>
        /// Disconnects from the VPN.
        /// </summary>
        private void Disconnect(bool userInitiated = true)
        {
            // The button is disabled and set to please-wait before stopping and re-enabled at the
            // end, so clicks during the stop are not acted on.
            Dispatcher.Invoke(() =>
            {
                ConnectButton.Content = VelbelorResources.ConnectButton_PleaseWait;
                ConnectButton.IsEnabled = false;
            });

            // Analytics tells stopping an established connection apart from cancelling one still
            // Connecting, judged by _vpnStatus before the stop.
            Helpers.SendAnalyticsEvent(_vpnStatus == VpnState.Connected
                ? "stop_vpn"
                : "cancel_connecting");

            if (_vpnStatus == VpnState.Connecting)
            {
                string reason = _reconnectIfConnected.Value ? "location_changed" : null;
                _uiEventLogService.OnConnectionCanceled("canceled", reason);
            }

            // Decides what happens at Disconnected: true suppresses the failed-connection event
            // and the on-demand restart; false, as on the location-change path, allows both.
            _reconnectOnFailedConnection.Value = userInitiated;

            // StopVpn swallows exceptions, so the button returns to the connect look whether or
            // not stopping succeeded.
            StopVpn();
            UpdateConnectButtonPresentation(VpnState.Disconnected);
            UpdateLocationLabelsInBackground();
            Dispatcher.Invoke(() => ConnectButton.IsEnabled = true);
        }

        /// <summary>
        /// Called on the UI thread, from the connect command or from the dispatcher during a
        /// location change, so the button is touched directly.
        /// </summary>
        private void Connect()
        {
            ConnectButton.IsEnabled = false;
            Dispatcher.Invoke(() => ConnectButton.Content = VelbelorResources.ConnectButton_PleaseWait);
            Helpers.SendAnalyticsEvent("connect_clicked");
            HidePrivacyPolicyAndTos();
            // Uses the last result of the five-second internet check rather than testing now, so
            // right after construction, before the first check completes, a connect is declined.
            if (_hasInternetAccessBeforeConnection)
            {
                // Set before StartVpn so a repeated command is ignored until a state change
                // arrives or the start throws.
                _isConnectionInProgress = true;
                try
                {
                    _vpnManager.StartVpn(null);
                }
                catch (Exception exception)
                {
                    Logger.Error(exception, "Cannot start VPN");
                    _isConnectionInProgress = false;
                    Character.CharacterType = CharacterType.Error;
                    UpdateConnectButtonPresentation(VpnState.Disconnected);
                    ConnectButton.IsEnabled = true;
                    return;
                }

                UpdateConnectButtonPresentation(VpnState.Connecting);
                // Free users get a two-second timer that turns the button into a
                // priority-connection offer while the connection is still being made.
                if (UserType == UserType.Free)
                {
                    StartPremiumTimer();
                }
            }
            else
            {
                // Without internet access the character says so and nothing is started.
                Character.Say(VelbelorResources.Connection_NotConnected);
                UpdateConnectButtonPresentation(VpnState.Disconnected);
            }

            ConnectButton.IsEnabled = true;
        }

        /// <summary>
        /// async void, so the caller does not wait. The first connect attempt while the
        /// privacy-policy panel is shown counts as accepting it: the shown flag is stored, the
        /// promo is chosen again, and only then is the tracking event awaited.
        /// </summary>
        private async void HidePrivacyPolicyAndTos()
        {
            if (_dynamicSpaceToShow != DynamicSpaceTypes.PrivacyPolicyAndTos)
            {
                return;
            }

            FirstRunPrivacyPolicyAndTosService.Instance.SetPpTosShown();
            CheckForDynamicSpace();
            await GprHelpers.TrackEventAsync("pp_tos_accepted", new Dictionary<string, object>());
        }

        /// <summary>
        /// The command parameter must be a UiEventDescription, since the cast throws otherwise.
        /// Connected or Connecting leads to a user-initiated disconnect, Disconnected starts a
        /// connection, and Reconnecting does nothing after tracking.
        /// </summary>
        private void ConnectCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (_isConnectionInProgress)
            {
                return;
            }

            GprHelpers.TrackUiClickEvent((UiEventDescription)e.Parameter);
            if (_vpnStatus == VpnState.Connected || _vpnStatus == VpnState.Connecting)
            {
                Disconnect(true);
                return;
            }

            if (_vpnStatus == VpnState.Disconnected)
            {
                Connect();
            }
        }

        private void StartPremiumTimer()
        {
            // Created on this control's dispatcher, so the tick runs on the UI thread after 2 000
            // ms; the tick stops the timer, so it fires once.
            _premiumTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(2000), DispatcherPriority.Normal,
                PremiumTimerTick, Dispatcher);
            _premiumTimer.Start();
        }

        private void PremiumTimerTick(object sender, EventArgs e)
        {
            // Swaps roles: the main button now opens the subscription screen in the priority
            // style, while the under-character button shows the connecting text with action cancel
            // and takes ConnectCommand so the user can still cancel. HandleConnectedState and
            // HandleDisconnectedStatus put ConnectButton's style and command back.
            _premiumTimer?.Stop();
            _premiumTimer = null;
            ConnectButton.Command = MainWindow.ShowSubscriptionControlCommand;
            UnderCharacterButton.Command = ConnectCommand;
            ConnectButton.Content = VelbelorResources.MainControl_GetPriorityConnection.ToUpper();
            ConnectAction = "get_priority_connection";
            UnderCharacterButton.Content = VelbelorResources.MainControl_Connecting;
            UnderCharacterAction = "cancel";
            UnderCharacterButton.Visibility = Visibility.Visible;
            ConnectButton.Style = (Style)FindResource("PriorityConnectButtonStyle");
            Notes = "connect_clicked";
        }

        private void SocialCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the link for the promo chosen by the last CheckForDynamicSpace; any other
            // value, including the privacy-policy panel, does nothing beyond the click tracking.
            GprHelpers.TrackUiClickEvent((UiEventDescription)e.Parameter);
            switch (_dynamicSpaceToShow)
            {
                case DynamicSpaceTypes.FacebookLike:
                    Helpers.SendAnalyticsEvent("dynamic_space_facebook_like_clicked");
                    Helpers.OpenUrl("https://www.facebook.com/velbelor");
                    break;
                case DynamicSpaceTypes.FacebookShare:
                    Helpers.SendAnalyticsEvent("dynamic_space_facebook_share_clicked");
                    Helpers.OpenUrl("https://www.facebook.com/sharer/sharer.php?u=https://www.velbelor.example");
                    break;
                case DynamicSpaceTypes.TwitterShare:
                    Helpers.SendAnalyticsEvent("dynamic_space_twitter_share_clicked");
                    Helpers.OpenUrl("https://twitter.com/intent/tweet?text=https://www.velbelor.example");
                    break;
            }
        }

        private void PrivacyPolicyPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marked handled so the mouse-down is not processed further before the page opens.
            e.Handled = true;
            Helpers.OpenUrl("https://www.velbelor.example/privacy");
        }

        private void TermsOfServicePreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            Helpers.OpenUrl("https://www.velbelor.example/terms");
        }

        private void Character_ConnectedAnimationCompleted(object sender, EventArgs e)
        {
            // Runs when the character's connected animation ends; the status page opens only when
            // the current configuration enables it.
            if (_configuration.ShowStatusPageAfterConnect)
            {
                Helpers.OpenUrl("https://www.velbelor.example/status");
            }
        }

        public void UpdateUserIdentity()
        {
            // Reached from the configuration download thread and from the URI handler, so every UI
            // update below goes through a dispatcher. If the account manager throws, the refresh
            // stops with a debug log after settings were already reloaded, leaving UserType and
            // the UI unchanged.
            ReloadSettings();

            UserIdentity userIdentity;
            try
            {
                // The cast assumes the account manager returns this SDK's UserIdentity type.
                userIdentity = (UserIdentity)VpnSdk.ServiceProvider.AccountManager.UserIdentity;
            }
            catch (Exception exception)
            {
                Logger.Debug($"Cannot get user identity with message {exception}");
                return;
            }

            // UserType is set before settings are updated and saved, so the global property and
            // the stored IsPremium flag both follow the identity.
            UserType = userIdentity.Type;
            UpDateSettings(userIdentity);

            Dispatcher.Invoke(() => UnderCharacterButton.Visibility = UserType == UserType.Free
                ? Visibility.Visible
                : Visibility.Hidden);
            Character.Dispatcher.Invoke(() => Character.IsPremium = _settings.IsPremium);
            // Passing false updates only the Go Premium button's visibility; the window is not
            // moved.
            Application.Current.Dispatcher.Invoke(() => UpdateMainControlPositionAndVisibility(false));
        }

        private void UpDateSettings(UserIdentity userIdentity)
        {
            // Mirrors the identity into settings and saves them once at the end; for a non-premium
            // user any chosen virtual location is cleared through the manager.
            _settings.IsPremium = userIdentity.Type == UserType.Premium;
            if (!_settings.IsPremium &&
                VpnSdk.ServiceProvider.VpnManager.CurrentVirtualLocation != null)
            {
                VpnSdk.ServiceProvider.VpnManager.CurrentVirtualLocation = null;
            }

            // An empty e-mail or the literal None in any letter case counts as no address and
            // keeps the stored one. Linking status only ever moves to Linked here; an unlinked
            // identity leaves the stored status alone.
            if (!String.IsNullOrEmpty(userIdentity.EMail) &&
                !String.Equals(userIdentity.EMail, "None", StringComparison.InvariantCultureIgnoreCase))
            {
                _settings.UserEmailAddress = userIdentity.EMail;
            }

            if (userIdentity.Linked)
            {
                _settings.LinkingStatus = DeviceLinkingStatus.Linked;
            }

            _settings.NumberOfDevicesLinked = userIdentity.NumberOfLinkedDevices;
            _settings.MaxNumberOfDeviceCanBeLinked = userIdentity.MaxNumberOfDevices;

            _settingsService.SaveSettings(_settings);
        }

        private void UpdateLocationLabels()
        {
            string country;
            try
            {
                // Any exception from the lookup, including a null CountryCode reaching ToUpper,
                // ends in an empty country. The country label changes only when configuration has
                // been parsed, and UpdateLabelIfWasEqual changes it only while it still holds its
                // default.
                var networkService = new NetworkService();

                var ipInfo = networkService.IndicateUserIPInformation();
                country = ipInfo.CountryCode;

                if (_vpnStatus != VpnState.Connected)
                {
                    _ipAddress = ipInfo.IPAddress;
                }

                if (null != _configuration)
                {
                    _crfLabelService.UpdateLabelIfWasEqual<string>(LabelKeys.Country, ipInfo.CountryCode.ToUpper(),
                        LabelDefaultValues.Country);
                }
            }
            catch
            {
                country = string.Empty;
            }

            // Shared static state written from these background threads; with several lookups
            // running, the last to finish wins.
            Utility.CountryName = country;
        }

        private void StartUpdaterInBackground()
        {
            Logger.Info("Starting updater");
            new Thread(() => StartUpdater(true)) {IsBackground = true}.Start();
        }

        public void StartUpdater(bool needToWait)
        {
            // The updater is launched elevated through the runas verb. A missing file logs a
            // warning and returns; a refused elevation, for example when the user declines the UAC
            // prompt, raises Win32Exception, which is logged and returns.
            string updaterPath = Path.Combine(Utility.VelbelorRootPath, "Updater.exe");
            if (!File.Exists(updaterPath))
            {
                Logger.Warn(string.Format("Updater was not found at {0}", updaterPath));
                return;
            }

            Process process;
            try
            {
                process = Process.Start(new ProcessStartInfo {Verb = "runas", FileName = updaterPath});
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                Logger.Warn(exception, "Updater was not started");
                return;
            }
            // With needToWait the calling thread blocks until the updater exits.
            if (needToWait)
            {
                process?.WaitForExit();
            }

            try
            {
                // Only exit code 1, and only while disconnected, starts the updater again without
                // waiting and exits the process with code 0; any other code or an active
                // connection just returns. A null process gives a null code, which is not 1.
                // Reading ExitCode of a process that has not exited throws
                // InvalidOperationException, which the empty catch absorbs.
                if (process?.ExitCode != 1)
                {
                    return;
                }

                if (_vpnStatus == VpnState.Disconnected)
                {
                    StartUpdater(false);
                    Environment.Exit(0);
                }
            }
            catch
            {
            }
        }

        private void DownloadConfigurationInBackground()
        {
            // Download errors are swallowed, and the finally block still re-parses the
            // configuration and refreshes the user identity after every attempt. Called at load
            // and on each transition to Connected.
            new Thread(() =>
            {
                Logger.Info("Downloading configuration files");
                try
                {
                    _configurationManager.DownloadConfigFiles();
                }
                catch (Exception)
                {
                }
                finally
                {
                    LoadConfiguration();
                    UpdateUserIdentity();
                }
            }) {IsBackground = true}.Start();
        }

        private void LoadConfiguration()
        {
            _configuration = _configurationManager.ParseConfiguration();
        }

        private void SaveApplicationStartedLabelsInDatabase()
        {
            // A foreground thread (IsBackground false), so the process stays alive until it
            // finishes. It starts the location and ping threads, seeds default and constant
            // labels, records the installation date only when absent, and sets the language label
            // only while it still holds its default.
            _saveApplicationStartedLabelsInDatabaseThread = new Thread(() =>
            {
                UpdateLocationLabelsInBackground();
                SendPingLabelsAndEventsInBackground();
                _crfLabelService.InitLabelDefaultValues();
                _crfLabelService.UpdateConstantLabels();

                SaveConstantLabels("SaveConstantLabels");

                // Stored as whole seconds since the Unix epoch, taken from the current UTC time.
                _crfLabelService.UpdateLabelValueIfNotExist<long>(LabelKeys.InstallationDate,
                    Chrono.SecondsSinceEpoch(DateTime.UtcNow), false);
                SaveConstantLabels("SaveInstallationDateLabel");
                _crfLabelService.UpdateLabelIfWasEqual<string>(LabelKeys.Language,
                    CultureInfo.InstalledUICulture.TwoLetterISOLanguageName, LabelDefaultValues.Language);
                SaveConstantLabels("SaveLanguageLabel");
                try
                {
                    // A rule runs only for users who have connected at least once and after
                    // configuration was parsed; the rule text is the billing configuration's ID
                    // value, and any exception is caught.
                    if (_settings != null && _settings.ConnectedCount > 0 && _configuration != null)
                    {
                        var rules = _configurationManager
                            .GetConfigData(ConfigFilesType.BillingConfig).GetValue("ID").ToString();
                        ExecuteCrfRules(rules);
                    }
                }
                catch (Exception exception)
                {
                    SaveConstantLabels($"Have some error with message {exception.Message}");
                }
            })
            {IsBackground = false, Name = "Save Application started to db."};
            _saveApplicationStartedLabelsInDatabaseThread.Start();
        }

        private void SaveConstantLabels(string text)
        {
        }

        private void ExecuteCrfRules(string rules)
        {
            // Blank input does nothing. Only the first rule whose condition matches and whose
            // execution limit is not exceeded runs, so rule order decides priority, and a rule
            // without an action stops here without counting a hit.
            if (string.IsNullOrWhiteSpace(rules))
            {
                return;
            }

            ICollection<CrfRule> parsedRules = _crfService.ParseRules(rules);
            CrfRule ruleToExecute = parsedRules.FirstOrDefault(rule =>
                rule.IsConditionMatch() && !rule.IsMaxExecutionExceeded());
            if (ruleToExecute?.Action == null)
            {
                return;
            }

            // Actions that open windows are marshalled to the dispatcher because this runs on a
            // worker thread; server, label and share actions run on the calling thread. An unknown
            // action name runs nothing but still counts a hit below.
            switch (ruleToExecute.Action.Name)
            {
                case "popup":
                    Dispatcher.Invoke(() => ShowCrfPopup(ruleToExecute));
                    break;
                case "survey":
                    Dispatcher.Invoke(() => ShowCrfSurvey(ruleToExecute));
                    break;
                case "server_action":
                    ShowCrfSendAction(ruleToExecute);
                    break;
                case "set_label_value":
                    ShowCrfSetLabel(ruleToExecute);
                    break;
                case "share_on_twitter":
                    ShowCrfShareOnTwitter(ruleToExecute);
                    break;
                case "share_on_facebook":
                    ShowCrfShareOnFacebook(ruleToExecute);
                    break;
                case "popup_survey":
                    Dispatcher.Invoke(() => ShowCrfPopupSurvey(ruleToExecute));
                    break;
                case "respectful_survey":
                    Dispatcher.Invoke(() => ShowCrfRespectfulSurvey(ruleToExecute));
                    break;
                case "twitter_share_with_popup":
                    Dispatcher.Invoke(() => ShowTwitterPopupWindow(ruleToExecute));
                    break;
                case "facebook_share_with_popup":
                    Dispatcher.Invoke(() => ShowPopupWindow(ruleToExecute));
                    break;
                case "satisfaction_popup":
                    Dispatcher.Invoke(() => ShowSatisfactionPopup(ruleToExecute));
                    break;
                case "popup_open_url":
                    Dispatcher.Invoke(() => ShowCrfPopupOpenUrl(ruleToExecute));
                    break;
            }

            // The hit is recorded once the action has been dispatched, before any popup has been
            // answered, so the execution limit counts showings rather than clicks.
            _databaseService.HitRuleRepeatCount(ruleToExecute.Id);
        }

        /// <summary>
        /// Updates main control position and visibility.
        /// </summary>
        private void UpdateMainControlPositionAndVisibility(bool updateMainWindow = true)
        {
            // Places the window 40 units from the work area's right edge and 20 from its bottom,
            // in device-independent units. Example: a work area ending at 1920 by 1040 with a 400
            // by 600 window gives Left 1480 and Top 420.
            var desktopWorkingArea = SystemParameters.WorkArea;
            if (_mainWindow != null && updateMainWindow)
            {
                _mainWindow.Left = desktopWorkingArea.Right - (_mainWindow.Width + 40d);
                _mainWindow.Top = desktopWorkingArea.Bottom - (_mainWindow.Height + 20d);
            }

            // Shown only for Free users; Hidden keeps the button's layout space.
            GoPremiumButton.Visibility = UserType == UserType.Free
                ? Visibility.Visible
                : Visibility.Hidden;
        }

        private void InitNotifyIcon()
        {
            // A Windows Forms tray icon inside the WPF application, its image loaded from a
            // resource stream. Clicking toggles the window; the context menu holds Settings, a
            // separator made from the "-" text, and Exit.
            _notifyIcon = new System.Windows.Forms.NotifyIcon
            {
                Visible = true,
                Text = VelbelorResources.NotifyIcon_Tooltip
            };

            AssetsHelpers.ExecuteWithResourceStream("Resources/Icons/NotifyIcon/velbelorlogo.ico",
                stream => _notifyIcon.Icon = new System.Drawing.Icon(stream));
            _notifyIcon.Click += NotifyIconClick;

            var contextMenu = new System.Windows.Forms.ContextMenu();
            var exit = new System.Windows.Forms.MenuItem(VelbelorResources.NotifyIcon_Exit);
            exit.Click += OnClick_Exit;
            var settings = new System.Windows.Forms.MenuItem(VelbelorResources.NotifyIcon_Settings);
            settings.Click += NotifyIconSettingsOnClick;

            contextMenu.MenuItems.Add(settings);
            contextMenu.MenuItems.Add("-");
            contextMenu.MenuItems.Add(exit);
            _notifyIcon.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Handles the Click event of the notifyIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void NotifyIconClick(object sender, EventArgs e)
        {
            // Does nothing before the window is captured; otherwise it hides a visible window, or
            // shows, restores and activates a hidden one.
            if (_mainWindow == null)
            {
                return;
            }

            if (_mainWindow.IsVisible)
            {
                _mainWindow.Hide();
                return;
            }

            _mainWindow.Show();
            _mainWindow.WindowState = WindowState.Normal;
            _mainWindow.Activate();
        }

        private async void OnClick_Exit(object sender, EventArgs e)
        {
            // The tray icon is hidden first so it does not linger; shutdown waits until the exit
            // click has been tracked.
            _notifyIcon.Visible = false;
            await GprHelpers.TrackEventAsync(new UiClickEvent("notification_bar", "exit", string.Empty,
                string.Empty));
            Application.Current.Shutdown(0);
        }

        private void NotifyIconSettingsOnClick(object sender, EventArgs eventArgs)
        {
            var data = new UiEventDescription
            {
                Placement = "notification_bar",
                Action = "settings",
                Notes = string.Empty,
                ProductSku = string.Empty
            };
            ((RoutedCommand)MainWindow.ShowSettingsControlCommand).Execute(data, this);
            // The settings screen is opened through the routed command with this control as
            // target; the window is then shown and restored but, unlike ShowMainWindow, not
            // activated.
            _mainWindow.Show();
            _mainWindow.WindowState = WindowState.Normal;
        }

        public void OnActivated()
        {
            // Each activation chooses the promo again, fades it in and counts a visit on a
            // background thread.
            CheckForDynamicSpace();
            AnimateDynamicSpace();
            new Thread(UpdateVisitLabels) {IsBackground = true}.Start();
        }

        public void OnClosing()
        {
            // Stops an active or pending tunnel directly, without the exception guard that StopVpn
            // adds; the upload that follows runs on a background thread, which ends when the
            // process ends.
            if (_vpnStatus != VpnState.Disconnected)
            {
                _vpnManager.StopVpn();
            }

            SendAllLabelsAndEventsInBackground();
        }

        private void UpdateVisitLabels()
        {
            try
            {
                // Increments the total visits, then derives the daily average with integer
                // division over full days since installation plus one. Example: 10 visits with
                // installation 4 days and some hours ago gives days 5 and average 2. Any exception
                // is swallowed.
                int totalVisit = _crfLabelService.GetLabelByKey<int>(LabelKeys.TotalVisit).Value;
                totalVisit++;
                _crfLabelService.UpdateLabelValue<int>(LabelKeys.TotalVisit, totalVisit, true);
                if (_settings == null)
                {
                    return;
                }

                int days = DateTime.UtcNow.Subtract(_settings.AppInstallationDate).Days + 1;
                int averageDailyVisit = totalVisit / (days == 0 ? 1 : days);
                _crfLabelService.UpdateLabelValue<int>(LabelKeys.AvgDailyVisit, averageDailyVisit, false);
            }
            catch
            {
            }
        }

        private void SendAllLabelsAndEventsInBackground()
        {
            new Thread(() =>
            {
                try
                {
                    // Upload failures are swallowed on this background thread so they cannot end
                    // the process.
                    _crfService.SendAllLabelsAndEventsToServer();
                }
                catch
                {
                }
            }) {IsBackground = true}.Start();
        }

        private void AnimateDynamicSpace()
        {
            // Fades the promo area from transparent to opaque over 273 ms; BeginAnimation replaces
            // any opacity animation already running.
            var animation = new DoubleAnimation(0d, 1d, new Duration(TimeSpan.FromMilliseconds(273d)));
            DynamicSpaceContainer.BeginAnimation(OpacityProperty, animation);
        }

        private void CheckForDynamicSpace()
        {
            DynamicSpaceTypes dynamicSpaceToShow = new DynamicSpaceManager().GetDynamicSpaceToShow();
            // Stored first so SocialCommandExecuted and HidePrivacyPolicyAndTos see the current
            // choice. Social types set text, button content and style and show the social panel;
            // the privacy-policy type shows only its panel; any other value leaves both panels as
            // they were.
            _dynamicSpaceToShow = dynamicSpaceToShow;
            switch (dynamicSpaceToShow)
            {
                case DynamicSpaceTypes.FacebookLike:
                    Helpers.SendAnalyticsEvent("dynamic_space_facebook_like_shown");
                    DynamicSpaceText.Text = VelbelorResources.DynamicSpace_FacebookLikeText;
                    DynamicSpaceButton.Content = VelbelorResources.DynamicSpace_FacebookLikeButton;
                    DynamicSpaceButton.Style = (Style)FindResource("FacebookLikeButtonStyle");
                    SocialAction = "facebook";
                    SocialStackPanel.Visibility = Visibility.Visible;
                    PpTosStackPanel.Visibility = Visibility.Collapsed;
                    break;
                case DynamicSpaceTypes.FacebookShare:
                    Helpers.SendAnalyticsEvent("dynamic_space_facebook_share_shown");
                    DynamicSpaceText.Text = VelbelorResources.DynamicSpace_FacebookShareText;
                    DynamicSpaceButton.Content = VelbelorResources.DynamicSpace_FacebookShareButton;
                    DynamicSpaceButton.Style = (Style)FindResource("FacebookShareButtonStyle");
                    SocialAction = "facebook";
                    SocialStackPanel.Visibility = Visibility.Visible;
                    PpTosStackPanel.Visibility = Visibility.Collapsed;
                    break;
                case DynamicSpaceTypes.TwitterShare:
                    Helpers.SendAnalyticsEvent("dynamic_space_twitter_share_shown");
                    DynamicSpaceText.Text = VelbelorResources.DynamicSpace_TwitterShareText;
                    DynamicSpaceButton.Content = VelbelorResources.DynamicSpace_TwitterShareButton;
                    DynamicSpaceButton.Style = (Style)FindResource("TwitterShareButtonStyle");
                    SocialAction = "twitter";
                    SocialStackPanel.Visibility = Visibility.Visible;
                    PpTosStackPanel.Visibility = Visibility.Collapsed;
                    break;
                case DynamicSpaceTypes.PrivacyPolicyAndTos:
                    Helpers.SendAnalyticsEvent("dynamic_space_pp_tos_shown");
                    SocialStackPanel.Visibility = Visibility.Collapsed;
                    PpTosStackPanel.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Refresh timer callback.
        /// </summary>
        private void RefreshWork(object stateInfo)
        {
            CheckForInternetAccess();
        }

        /// <summary>
        /// Exceptions are swallowed here, whereas Connect restores the UI itself when the manager's
        /// StartVpn throws.
        /// </summary>
        private void StartVpn()
        {
            try
            {
                _vpnManager.StartVpn(null);
            }
            catch
            {
            }
        }

        private void StopVpn()
        {
            try
            {
                _vpnManager.StopVpn();
            }
            catch
            {
            }
        }

        private void StartConnectionTimer()
        {
            // System.Timers.Timer raises Elapsed on a pool thread; with AutoReset false it fires
            // once, 5 000 ms after start.
            _repeatTimer = new System.Timers.Timer(5000d);
            _repeatTimer.Elapsed += ConnectionTimerElapsed;
            _repeatTimer.AutoReset = false;
            _repeatTimer.Enabled = true;
            _repeatTimer.Start();
        }

        private void StopConnectionTimer()
        {
            _repeatTimer?.Stop();
            _repeatTimer?.Dispose();
            _repeatTimer = null;
        }

        private void ConnectionTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Speaks only if the state is still Connecting when the timer fires, then disposes
            // whatever timer the field holds through StopConnectionTimer.
            if (_vpnStatus == VpnState.Connecting)
            {
                Dispatcher.Invoke(() => Character.Say(VelbelorResources.Connection_TryingToConnect));
            }

            StopConnectionTimer();
        }

        private void IncreaseConnectedCount()
        {
            // Reloads before incrementing so the saved count builds on the stored value, and
            // replaces _settings as a side effect; UpdateUi calls it on every Connected update.
            _settings = _settingsService.LoadSettings();
            _settings.ConnectedCount++;
            _settingsService.SaveSettings(_settings);
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        /// <param name="vpnStatus">The Virtual Private Network status.</param>
        private void UpdateUi(VpnState vpnStatus)
        {
            // Updates both buttons, then the character's speech; on Disconnected a connected count
            // of 0 selects the first-time message and any other count the disconnected message.
            UpdateConnectButtonPresentation(vpnStatus);
            UpdateUnderCharacterButtonPresentation(vpnStatus);

            switch (vpnStatus)
            {
                case VpnState.Connected:
                    Character.Say(VelbelorResources.ConnectionStatus_Connected);
                    IncreaseConnectedCount();
                    break;
                case VpnState.Disconnected:
                    Character.Say(_settings.ConnectedCount == 0
                        ? VelbelorResources.FirstTime_Message
                        : VelbelorResources.ConnectionStatus_Disconnected);
                    break;
            }
        }

        private void UpdateConnectButtonPresentation(VpnState vpnState)
        {
            // Reconnecting has no case here, so the connect button keeps its previous look in that
            // state.
            switch (vpnState)
            {
                case VpnState.Connected:
                    HandleConnectedState();
                    break;
                case VpnState.Connecting:
                    HandleConnectingState();
                    break;
                case VpnState.Disconnected:
                    HandleDisconnectedStatus();
                    break;
            }
        }

        private void HandleDisconnectedStatus()
        {
            ConnectButton.Style = (Style)FindResource("ConnectButtonStyle");
            ConnectButton.Command = ConnectCommand;
            ConnectButton.Content = VelbelorResources.ConnectButton_Connect.ToUpper();
            ConnectAction = "connect";
            SetDefaultNotifyIcon();

            // In on-demand mode, when the last stop was not user-initiated and the last internet
            // check succeeded, the VPN is started again and the button switches to the cancel look
            // before any state event arrives.
            if (!_reconnectOnFailedConnection.Value && _settings.OnDemand && _hasInternetAccessBeforeConnection)
            {
                StartVpn();
                UpdateConnectButtonPresentation(VpnState.Connecting);
            }
        }

        private void SetConnectedNotifyIcon()
        {
            AssetsHelpers.ExecuteWithResourceStream("Resources/Icons/NotifyIcon/velbelorlogo_connected.ico",
                stream => _notifyIcon.Icon = new System.Drawing.Icon(stream));
        }

        private void SetDefaultNotifyIcon()
        {
            AssetsHelpers.ExecuteWithResourceStream("Resources/Icons/NotifyIcon/velbelorlogo.ico",
                stream => _notifyIcon.Icon = new System.Drawing.Icon(stream));
        }

        private void HandleConnectingState()
        {
            // Only content, action and tray image change; the button's command and style are left
            // as they are.
            ConnectButton.Content = VelbelorResources.Button_Cancel.ToUpper();
            ConnectAction = "cancel";
            SetDefaultNotifyIcon();
        }

        private void HandleConnectedState()
        {
            // Stops a pending premium timer so the priority offer does not appear after
            // connecting, and restores the style and command the offer may have replaced.
            if (_premiumTimer != null)
            {
                _premiumTimer.Stop();
                _premiumTimer = null;
            }

            ConnectButton.Style = (Style)FindResource("ConnectButtonStyle");
            ConnectButton.Command = ConnectCommand;
            ConnectButton.Content = VelbelorResources.ConnectButton_Disconnect.ToUpper();
            ConnectAction = "disconnect";
            SetConnectedNotifyIcon();
        }

        private void UpdateUnderCharacterButtonPresentation(VpnState vpnState)
        {
            switch (vpnState)
            {
                case VpnState.Disconnected:
                    UpdateButtonVisibility(vpnState);
                    break;
                case VpnState.Connecting:
                    UpdateButtonVisibility(vpnState);
                    break;
                case VpnState.Connected:
                    // Free users see the upgrade button, which opens the subscription screen; for
                    // other users the button is left as it was. States outside the four cases
                    // throw ArgumentOutOfRangeException.
                    if (UserType == UserType.Free)
                    {
                        UnderCharacterButton.Content = VelbelorResources.MainControl_ConnectFaster;
                        UnderCharacterAction = "premium";
                        UnderCharacterButton.Command = MainWindow.ShowSubscriptionControlCommand;
                        UnderCharacterButton.Visibility = Visibility.Visible;
                    }

                    break;
                case VpnState.Reconnecting:
                    UpdateButtonVisibility(vpnState);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(vpnState), vpnState, null);
            }
        }

        private void UpdateButtonVisibility(VpnState state)
        {
            switch (state)
            {
                case VpnState.Disconnected:
                case VpnState.Connecting:
                case VpnState.Reconnecting:
                    UnderCharacterButton.Visibility = Visibility.Hidden;
                    break;
            }
        }

        private void UpdateLocationLabelsInBackground()
        {
            // Each call starts a new named background thread, so several lookups may run at once.
            _checkUserIpAddressThread = new Thread(UpdateLocationLabels)
            {
                IsBackground = true,
                Name = "UpdateLocationLabels"
            };
            _checkUserIpAddressThread.Start();
        }

        private void SendPingLabelsAndEventsInBackground()
        {
            _sendEvenetLables = new Thread(SendLabelAndEvents)
            {
                IsBackground = true,
                Name = "SendPingLabelsAndEvents"
            };
            _sendEvenetLables.Start();
        }

        private void SendLabelAndEvents()
        {
            const string noValue = "-";
            var networkService = new NetworkService();
            // Without internet access nothing is recorded; otherwise one ping updates either the
            // before-connect or the after-connect labels, chosen by _vpnStatus, and records bucket
            // events.
            if (networkService.CheckForInternetAccessSync())
            {
                // pings
                var pingResult = networkService.DoPing();
                if (_vpnStatus != VpnState.Connected)
                {
                    string newPktLossValue = noValue;
                    if (_databaseService.IsLabelExists(LabelKeys.BeforeConnectAvgPingLoss))
                    {
                        newPktLossValue = _databaseService.GetLabelValue(LabelKeys.BeforeConnectAvgPingLoss);
                    }

                    // A stored value is blended by halving, (old + sample) / 2 in integer
                    // arithmetic, or the sample is used alone when no label exists. Example:
                    // stored loss 10 and a sample of 5 give 7.
                    _crfService.AddLabel(LabelKeys.BeforeConnectAvgPingLoss,
                        newPktLossValue != noValue
                            ? ((int.Parse(newPktLossValue) + pingResult.PacketLoss) / 2).ToString()
                            : pingResult.PacketLoss.ToString(), false);

                    // Loss of 25 or less falls into the low bucket, anything higher into the above
                    // bucket.
                    _crfService.AddEvent(pingResult.PacketLoss <= 25
                        ? EventKeys.BeforeConnectPingLoss25
                        : EventKeys.BeforeConnectPingLossAbove);

                    var newAvgPingValue = noValue;
                    if (_databaseService.IsLabelExists(LabelKeys.BeforeConnectAvgPingDelay))
                    {
                        newAvgPingValue = _databaseService.GetLabelValue(LabelKeys.BeforeConnectAvgPingDelay);
                    }

                    _crfService.AddLabel(LabelKeys.BeforeConnectAvgPingDelay,
                        newAvgPingValue != noValue
                            ? ((int.Parse(newAvgPingValue) + pingResult.PingTime) / 2).ToString()
                            : pingResult.PingTime.ToString(), false);
                    // Delay buckets: up to 150, up to 300, up to 450, and above 450.
                    if (pingResult.PingTime <= 150)
                    {
                        _crfService.AddEvent(EventKeys.BeforeConnectAvgPingDelay150);
                    }
                    else if (pingResult.PingTime <= 300)
                    {
                        _crfService.AddEvent(EventKeys.BeforeConnectAvgPingDelay300);
                    }
                    else if (pingResult.PingTime <= 450)
                    {
                        _crfService.AddEvent(EventKeys.BeforeConnectAvgPingDelay450);
                    }
                    else
                    {
                        _crfService.AddEvent(EventKeys.BeforeConnectAvgPingDelayAbove);
                    }
                }
                else
                {
                    // Same blending and buckets as the branch above, applied to the after-connect
                    // labels.
                    string lostOfConnection = noValue;
                    if (_databaseService.IsLabelExists(LabelKeys.AfterConnectAvgPingLoss))
                    {
                        lostOfConnection = _databaseService.GetLabelValue(LabelKeys.AfterConnectAvgPingLoss);
                    }

                    _crfService.AddLabel(LabelKeys.AfterConnectAvgPingLoss,
                        lostOfConnection != noValue
                            ? ((int.Parse(lostOfConnection) + pingResult.PacketLoss) / 2).ToString()
                            : pingResult.PacketLoss.ToString(), false);

                    _crfService.AddEvent(pingResult.PacketLoss <= 25
                        ? EventKeys.AfterConnectPingLoss25
                        : EventKeys.AfterConnectPingLossAbove);

                    var averageDelay = noValue;
                    if (_databaseService.IsLabelExists(LabelKeys.AfterConnectAvgPingDelay))
                    {
                        averageDelay = _databaseService.GetLabelValue(LabelKeys.AfterConnectAvgPingDelay);
                    }

                    _crfService.AddLabel(LabelKeys.AfterConnectAvgPingDelay,
                        averageDelay != noValue
                            ? ((int.Parse(averageDelay) + pingResult.PingTime) / 2).ToString()
                            : pingResult.PingTime.ToString(), false);
                    if (pingResult.PingTime <= 150)
                    {
                        _crfService.AddEvent(EventKeys.AfterConnectAvgPingDelay150);
                    }
                    else if (pingResult.PingTime <= 300)
                    {
                        _crfService.AddEvent(EventKeys.AfterConnectAvgPingDelay300);
                    }
                    else if (pingResult.PingTime <= 450)
                    {
                        _crfService.AddEvent(EventKeys.AfterConnectAvgPingDelay450);
                    }
                    else
                    {
                        _crfService.AddEvent(EventKeys.AfterConnectAvgPingDelayAbove);
                    }
                }
            }
        }

        private NormalCRFWindow ShowCrfPopupWindow(string title, string body, List<Button> buttons)
        {
            // Shown non-modally and returned so the caller's button handlers can close it.
            var window = new NormalCRFWindow(title, body, buttons);
            window.Show();
            return window;
        }

        private void ShowPopupWindow(CrfRule crfRule)
        {
            var actionShareOnFacebook = (CrfActionFacebookShareWithPopup)crfRule.Action;
            var buttons = new List<Button>();

            // Buttons are built before the window exists; each click handler captures the
            // popupWindow variable itself, so it closes the window assigned after construction.
            NormalCRFWindow popupWindow = null;
            foreach (var button in actionShareOnFacebook.Popup.Buttons)
            {
                var mainButton = new Button
                {
                    Content = button.Title
                };
                // A button titled with the yes text closes the popup and shares the rule's text
                // through Helpers.ShareOnFacebook; any other button only closes it.
                if (button.Title == CrfActionButtonTypes.yesButtonText)
                {
                    mainButton.Click += (s, ev) =>
                    {
                        popupWindow?.Close();
                        Helpers.ShareOnFacebook(actionShareOnFacebook.FacebookShare.Text);
                    };
                }
                else
                {
                    mainButton.Click += (s, ev) => { popupWindow?.Close(); };
                }

                buttons.Add(mainButton);
            }

            popupWindow = ShowCrfPopupWindow(actionShareOnFacebook.Popup.Title,
                actionShareOnFacebook.Popup.Body, buttons);
            popupWindow.Show();
        }

        private void ShowCrfPopup(CrfRule crfRule)
        {
            var actionNormalPopup = (CrfActionPopup)crfRule.Action;
            NormalCRFWindow window = null;

            var buttons = new List<Button>();

            foreach (var button in actionNormalPopup.Buttons)
            {
                var mainButton = new Button
                {
                    Content = button.Title
                };
                // Only a button titled with the OK text gets a handler, which closes the window;
                // other buttons are added with no click action.
                if (button.Title == CrfActionButtonTypes.okButtonText)
                {
                    mainButton.Click += (s, ev) => { window?.Close(); };
                }

                buttons.Add(mainButton);
            }

            window = new NormalCRFWindow(actionNormalPopup.Title, actionNormalPopup.Body, buttons);
            window.Show();
        }

        private void ShowCrfPopupOpenUrl(CrfRule crfRule)
        {
            var popupOpenUrl = (CrfActionPopupOpenUrl)crfRule.Action;

            var buttons = new List<Button>();

            NormalCRFWindow popupWindow = null;
            foreach (var button in popupOpenUrl.Popup.Buttons)
            {
                var mainButton = new Button
                {
                    Content = button.Title
                };
                // Yes closes the popup and opens the rule's URL; any other title just closes it.
                if (button.Title == CrfActionButtonTypes.yesButtonText)
                {
                    mainButton.Click += (s, ev) =>
                    {
                        popupWindow?.Close();
                        Helpers.OpenUrl(popupOpenUrl.Url);
                    };
                }
                else
                {
                    mainButton.Click += (s, ev) => { popupWindow?.Close(); };
                }

                buttons.Add(mainButton);
            }

            popupWindow = ShowCrfPopupWindow(popupOpenUrl.Popup.Title,
                popupOpenUrl.Popup.Body, buttons);
            popupWindow.Show();
        }

        private void ShowCrfPopupSurvey(CrfRule crfRule)
        {
            var popupSurvey = (CrfActionPopupSurvey)crfRule.Action;
            NormalCRFWindow window = null;
            var buttons = new List<Button>();
            foreach (var button in popupSurvey.Buttons)
            {
                // Each button carries its label value in Tag; only an OK-titled button stores that
                // value under the survey's label name through _crfService before closing.
                var btn = new Button {Content = button.Title, Tag = button.LabelValue};
                if (button.Title == CrfActionButtonTypes.okButtonText)
                {
                    btn.Click += (s, ev) =>
                    {
                        _crfService.AddLabel(popupSurvey.LabelName, btn.Tag.ToString(), true);
                        window?.Close();
                    };
                }

                buttons.Add(btn);
            }

            window = new
                NormalCRFWindow(popupSurvey.Title, popupSurvey.Body, buttons);
            window.Show();
        }

        private void ShowCrfRespectfulSurvey(CrfRule crfRule)
        {
            var survey = (CrfActionRespectfulSurvey)crfRule.Action;

            var buttons = new List<Button>();

            NormalCRFWindow popupWindow = null;
            foreach (var button in survey.Popup.Buttons)
            {
                var mainButton = new Button
                {
                    Content = button.Title
                };
                // Yes closes the popup and opens a survey window; on submit the answer updates the
                // label if it exists, otherwise adds it, and the survey closes. Other buttons only
                // close the popup.
                if (button.Title == CrfActionButtonTypes.yesButtonText)
                {
                    mainButton.Click += (s, ev) =>
                    {
                        popupWindow?.Close();

                        var surveyControl = new SurveyCRFWindow(survey.Survey.Question,
                            survey.Survey.Answers.ToList());
                        surveyControl.OnUserSubmittedTheForm += result =>
                        {
                            if (_databaseService.IsLabelExists(survey.Survey.LabelName))
                            {
                                _databaseService.UpdateLabel(survey.Survey.LabelName,
                                    result, false);
                            }
                            else
                            {
                                _databaseService.AddLabelIfNotExists(survey.Survey.LabelName,
                                    result, false);
                            }

                            surveyControl.Close();
                        };
                        surveyControl.Show();
                    };
                }
                else
                {
                    mainButton.Click += (s, ev) => { popupWindow?.Close(); };
                }

                buttons.Add(mainButton);
            }

            popupWindow = ShowCrfPopupWindow(survey.Popup.Title, survey.Popup.Body, buttons);
            popupWindow.Show();
        }

        private void ShowSatisfactionPopup(CrfRule crfRule)
        {
            var actionSatisfactionPopup = (CrfActionSatisfactionPopup)crfRule.Action;

            var buttons = new List<Button>();

            NormalCRFWindow popupWindow = null;
            foreach (var button in actionSatisfactionPopup.Popup.Buttons)
            {
                var mainButton = new Button
                {
                    Content = button.Title
                };
                // Every button closes the popup and opens a page: yes opens the rating page, any
                // other title opens the support page.
                if (button.Title == CrfActionButtonTypes.yesButtonText)
                {
                    mainButton.Click += (s, ev) =>
                    {
                        popupWindow?.Close();
                        Helpers.OpenUrl("https://www.velbelor.example/rate");
                    };
                }
                else
                {
                    mainButton.Click += (s, ev) =>
                    {
                        popupWindow?.Close();
                        Helpers.OpenUrl("https://www.velbelor.example/support");
                    };
                }

                buttons.Add(mainButton);
            }

            popupWindow = ShowCrfPopupWindow(actionSatisfactionPopup.Popup.Title,
                actionSatisfactionPopup.Popup.Body, buttons);
            popupWindow.Show();
        }

        private void ShowCrfSendAction(CrfRule crfRule)
        {
            _crfService.OnServerActionSent += result => { };
            var serverActionAction = (CrfActionServerAction)crfRule.Action;
            // Sending goes through _crfService; the callback attached above ignores the result.
            _crfService.SendServerActionToServer(serverActionAction);
        }

        private void ShowCrfSetLabel(CrfRule crfRule)
        {
            var ruleLabelAction = (CrfActionSetLabelValue)crfRule.Action;
            // An existing label is updated, otherwise a new one is added with the rule's value.
            if (_databaseService.IsLabelExists(ruleLabelAction.LabelName))
            {
                _databaseService.UpdateLabel(ruleLabelAction.LabelName,
                    ruleLabelAction.LabelValue, false);
            }
            else
            {
                _databaseService.AddLabelIfNotExists(ruleLabelAction.LabelName,
                    ruleLabelAction.LabelValue, false);
            }
        }

        private void ShowCrfShareOnFacebook(CrfRule crfRule)
        {
            var crfShareOnFacebookAction = (CrfActionShareOnFacebook)crfRule.Action;
            // The rule's text becomes the u parameter of the share page link as given.
            Helpers.OpenUrl(
                $@"https://www.facebook.com/sharer/sharer.php?u={crfShareOnFacebookAction.Text}");
        }

        private void ShowCrfShareOnTwitter(CrfRule crfRule)
        {
            var crfShareOnTwitterAction = (CrfActionShareOnTwitter)crfRule.Action;
            // HttpUtility.UrlEncode keeps spaces and ampersands from breaking the query; for
            // example a b&c becomes a+b%26c.
            var url = $@"https://twitter.com/intent/tweet?text={
                    System.Web.HttpUtility.UrlEncode(crfShareOnTwitterAction.Text)
                }";
            Helpers.OpenUrl(url);
        }

        private void ShowCrfSurvey(CrfRule crfRule)
        {
            var popupSurvey = (CrfActionSurvey)crfRule.Action;

            // No intro popup: the survey opens directly, the answer is stored with the same
            // update-or-add rule as the other survey paths, and the window then closes.
            var survey = new SurveyCRFWindow(popupSurvey.Question, popupSurvey.Answers.ToList());
            survey.OnUserSubmittedTheForm += result =>
            {
                if (_databaseService.IsLabelExists(popupSurvey.LabelName))
                {
                    _databaseService.UpdateLabel(popupSurvey.LabelName,
                        result, false);
                }
                else
                {
                    _databaseService.AddLabelIfNotExists(popupSurvey.LabelName, result, false);
                }

                survey.Close();
            };
            survey.Show();
        }

        private void ShowTwitterPopupWindow(CrfRule crfRule)
        {
            var twitterShareWithPopup = (CrfActionTwitterShareWithPopup)crfRule.Action;

            var buttons = new List<Button>();
            NormalCRFWindow popupWindow = null;
            foreach (var crfButton in twitterShareWithPopup.Popup.Buttons)
            {
                var actionCrfButton = new Button
                {
                    Content = crfButton.Title
                };
                // Same pattern as ShowPopupWindow: yes closes the popup and shares through
                // Helpers.ShareOnTwitter; any other button only closes it.
                if (crfButton.Title == CrfActionButtonTypes.yesButtonText)
                {
                    actionCrfButton.Click += (sender, routedEventArgs) =>
                    {
                        popupWindow?.Close();
                        Helpers.ShareOnTwitter(twitterShareWithPopup.TwitterShare.Text);
                    };
                }
                else
                {
                    actionCrfButton.Click += (sender, routedEventArgs) => { popupWindow?.Close(); };
                }

                buttons.Add(actionCrfButton);
            }

            popupWindow = ShowCrfPopupWindow(twitterShareWithPopup.Popup.Title,
                twitterShareWithPopup.Popup.Body, buttons);
            popupWindow.Show();
        }
    }
}
