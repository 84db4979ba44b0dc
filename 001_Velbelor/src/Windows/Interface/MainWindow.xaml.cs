/*
 * Hosts a single content area and swaps between five view controls built once in the constructor
 * and reused, so each view keeps its state across switches. Window lifecycle events are forwarded
 * to the main view. Most show-view handlers cast the command parameter to a UiEventDescription,
 * record click and view analytics, pass its Action text to the view's Notes, then swap the
 * content. The user-status command refreshes identity and settings at once, then polls on a
 * dispatcher timer until the stored linking status matches the requested one or the tries run out.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Common.Controls;
using Velbelor.Windows.Interface.ReportingEvents;
using Velbelor.Windows.Interface.Views;
using Foundation.Vpn;
using Foundation.Vpn.VelbeLor;
using Foundation.Vpn.VelbeLor.Identity;
using Foundation.Vpn.VelbeLor.Settings;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Foundation.Vpn.VpnSdk;
using MessageBox = System.Windows.Forms.MessageBox;
using System.ComponentModel;
using System.Linq;
using Foundation.Vpn.Hydra;
using Foundation.Vpn.Common;
using Binding = System.Windows.Data.Binding;

namespace Velbelor.Windows.Interface
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static so every instance and markup can share the same command objects; they carry no
        /// logic and only act through the handlers below.
        /// </summary>
        public static readonly ICommand CloseCommand = new RoutedCommand();
        public static readonly ICommand ContactUsCommand = new RoutedCommand();
        public static readonly ICommand MinimizeCommand = new RoutedCommand();
        public static readonly ICommand ShowMainControlCommand = new RoutedCommand();
        public static readonly ICommand ShowSettingsControlCommand = new RoutedCommand();
        public static readonly ICommand ShowSubscriptionControlCommand = new RoutedCommand();
        public static readonly ICommand SelectVirtualLocationCommand = new RoutedCommand();
        public static readonly ICommand UpdateUserStatusCommand = new RoutedCommand();

        /// <summary>
        /// The counter is checked before it is decremented, so a value of 120 allows up to 121
        /// ticks; at 5000 ms each, that is about 605 seconds of polling.
        /// </summary>
        private const int UserStatusPollThreshold = 120;
        private const double UserStatusPollIntervalMs = 5000d;

        private readonly Valuable<UserType> _userType;
        private readonly SettingsService _settingsService;

        private System.Windows.Threading.DispatcherTimer _dnsUpdateTimer;
        private ContactUsControl _contactUsControl;
        private MainControl _mainControl;
        private SettingsControl _settingsControl;
        private SelectVlControl _selectVlControl;
        private SubscriptionControl _subscriptionControl;

        /// <summary>
        /// InitializeComponent must run before MainContentControl is used, and CreateViews must run
        /// before Content is set, or the content would be null.
        /// </summary>
        public MainWindow(Valuable<UserType> userType)
        {
            _userType = userType;
            InitializeComponent();
            RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);
            _settingsService = new SettingsService();
            CreateViews();
            MainContentControl.Content = _mainControl;
        }

        /// <summary>
        /// Products are fetched here, at window creation, rather than when the subscription view is
        /// first opened.
        /// </summary>
        private void CreateViews()
        {
            _mainControl = new MainControl(_userType);
            _settingsControl = new SettingsControl();
            _contactUsControl = new ContactUsControl();
            _selectVlControl = new SelectVlControl();
            _subscriptionControl = new SubscriptionControl();
            _subscriptionControl.FetchProducts();
        }

        private void OnMainWindowLoaded(object sender, RoutedEventArgs e)
        {
            _mainControl.MainControlOnLoaded();
        }

        /// <summary>
        /// Passing false to StartUpdater on close is the teardown step for the main view's updater.
        /// </summary>
        private void OnMainWindowClosed(object sender, EventArgs e)
        {
            _mainControl.StartUpdater(false);
        }

        private void OnMainWindowActivated(object sender, EventArgs e)
        {
            _mainControl.OnActivated();
        }

        private void OnMainWindowClosing(object sender, CancelEventArgs e)
        {
            _mainControl.OnClosing();
        }

        /// <summary>
        /// Hide keeps the window alive so it can be shown again; this path does not raise the
        /// Closing or Closed events. The parameter is cast without a null check, unlike the
        /// minimize and main-view handlers.
        /// </summary>
        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            GprHelpers.TrackUiClickEvent((UiEventDescription)e.Parameter);
            Hide();
        }

        private void MinimizeCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter is optional here; tracking happens only when a description is
            // supplied.
            if (e.Parameter != null)
            {
                GprHelpers.TrackUiClickEvent((UiEventDescription)e.Parameter);
            }

            WindowState = WindowState.Minimized;
        }

        private void ShowMainControlCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Settings are reloaded before the main view is shown, so changes made in the settings
            // view take effect on return.
            _mainControl.ReloadSettings();
            if (e.Parameter != null)
            {
                GprHelpers.TrackUiClickEvent((UiEventDescription)e.Parameter);
            }

            MainContentControl.Content = _mainControl;
        }

        private void ShowSettingsControlCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            Helpers.SendAnalyticsEvent(ClientDeviceAnalyticsEvents.OpenSettingsView);
            // Description.Action is dereferenced below, so this command needs a non-null
            // parameter.
            var description = (UiEventDescription)e.Parameter;
            GprHelpers.TrackUiClickEvent(description);
            GprHelpers.TrackUiViewEvent(ClientDeviceAnalyticsEvents.ViewParams, description.Action);

            _settingsControl.Notes = description.Action;
            _settingsControl.ReloadSettings();
            MainContentControl.Content = _settingsControl;
        }

        private void ShowContactUsControlCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            Helpers.SendAnalyticsEvent(ClientDeviceAnalyticsEvents.OpenContactUs);
            var description = (UiEventDescription)e.Parameter;
            GprHelpers.TrackUiClickEvent(description);
            GprHelpers.TrackUiViewEvent(ClientDeviceAnalyticsEvents.ViewParams, description.Action);
            // Unlike the other views, Notes gets a fixed value here rather than the description's
            // Action.
            _contactUsControl.Notes = ClientDeviceAnalyticsTypes.ContactUsView;
            MainContentControl.Content = _contactUsControl;
        }

        private void ShowSubscriptionControlCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            Helpers.SendAnalyticsEvent(ClientDeviceAnalyticsEvents.OpenSubscriptionView);
            var description = (UiEventDescription)e.Parameter;
            GprHelpers.TrackUiClickEvent(description);
            GprHelpers.TrackUiViewEvent(ClientDeviceAnalyticsEvents.ViewParams, description.Action);
            _subscriptionControl.Notes = description.Action;
            MainContentControl.Content = _subscriptionControl;
        }

        private void ShowVirtualLocationsCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            Helpers.SendAnalyticsEvent(ClientDeviceAnalyticsEvents.OpenVL);
            var description = (UiEventDescription)e.Parameter;
            GprHelpers.TrackUiClickEvent(description);
            GprHelpers.TrackUiViewEvent(
                ClientDeviceAnalyticsEvents.ViewParams, description.Action);
            _selectVlControl.Notes = description.Action;
            var virtualLocations = ServiceProvider.VpnManager.AvailableVirtualLocations;
            // Cast throws InvalidCastException if any available location is not a
            // HydraVirtualLocation. A new collection is built on every open, so the view always
            // shows the current list.
            _selectVlControl.CurrentLocations = new System.Collections.ObjectModel.ObservableCollection<HydraVirtualLocation>(
                virtualLocations.Cast<HydraVirtualLocation>());
            MainContentControl.Content = _selectVlControl;
        }

        /// <summary>
        /// Loads settings again on every call, so each poll sees the latest stored linking status
        /// rather than a cached one.
        /// </summary>
        private DeviceLinkingStatus GetDeviceLinkingStatus()
        {
            var userIdentity = _settingsService.LoadSettings();
            return userIdentity.LinkingStatus;
        }

        private void UpdateUserStatusCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter is the status the poll waits for, such as the state expected after a
            // linking change.
            var desiredStatus = (DeviceLinkingStatus)e.Parameter;

            var updateAction = new Action(() =>
            {
                _mainControl.UpdateUserIdentity();
                _settingsControl.ReloadSettings();
            });

            // The lambda captures this local, so the count belongs to this poll run only and
            // restarts at 120 on each new command.
            var currentTries = UserStatusPollThreshold;

            // A new command replaces any running poll. Stopping the old timer prevents two loops
            // from refreshing the views at once.
            if (_dnsUpdateTimer != null)
            {
                _dnsUpdateTimer.Stop();
            }

            _dnsUpdateTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(UserStatusPollIntervalMs)
            };

            _dnsUpdateTimer.Tick += (o, args) =>
            {
                updateAction();

                // Example: currentTries holds 0 on the 121st tick, and the post-decrement
                // comparison stops the timer there. A status match stops it earlier.
                if (currentTries-- == 0 || GetDeviceLinkingStatus() == desiredStatus)
                {
                    _dnsUpdateTimer?.Stop();
                    _dnsUpdateTimer = null;
                }
            };

            // Runs one refresh immediately on the UI thread rather than waiting 5 seconds for the
            // first tick.
            Dispatcher.Invoke(updateAction);

            _dnsUpdateTimer.Start();
        }
    }
}
