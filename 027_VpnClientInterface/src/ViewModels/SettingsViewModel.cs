namespace Velbelor.Windows.Interface.ViewModels {
    using System;
    using System.Globalization;
    using System.Windows.Input;
    using Foundation.Annotations;
    using Common;
    using Foundation.Common.Data;
    using Prism.Commands;
    using Prism.Regions;
    using Services.UserSettings;
    using Tracking;
    using Views;
    using Unity;

    /// <summary>
    /// This view model manages the settings dialog.
    /// </summary>
    internal sealed class SettingsViewModel : VelbelorViewModelBase {
        private int _excludedDomainsCount;

        /// <summary> Service for user settings. Property injection needed by tests. </summary>
        [Dependency]
        internal IUserSettingsService UserSettingsService { get; set; }

        /// <summary> Command for displaying the exclude domains list </summary>
        public ICommand ExcludeDomainsCommand { get { return new DelegateCommand<UIEventDescription>(ExcludeDomains); } }

        /// <summary> When a VPN connection is dropped and the user is still in dorm mode, an attempt is made to re-connect automatically. </summary>
        public bool ReconnectAutomatically {
            // Each switch reads the stored setting directly; the view model keeps no copy of its
            // own.
            get { return UserSettingsService.ReconnectAutomatically.Value; }
            set {
                // The value is stored before it is tracked, so the recorded event matches the
                // saved setting. No change notification is raised here.
                UserSettingsService.ReconnectAutomatically.Value = value;
                ProcessSwitch("Reconnect Automatically", value);
            }
        }

        /// <summary> When a VPN connection goes down, prevent user traffic from being routed over the local network. </summary>
        public bool KillSwitch {
            get { return UserSettingsService.KillSwitch.Value; }
            set {
                UserSettingsService.KillSwitch.Value = value;
                ProcessSwitch("Kill Switch", value);
            }
        }

        /// <summary> Prevents user IP from leaking out if a VPN connection is lost and re-established using another VL. </summary>
        public bool PreventIPLeak {
            get { return UserSettingsService.PreventIPLeaks.Value; }
            set {
                UserSettingsService.PreventIPLeaks.Value = value;
                ProcessSwitch("Prevent IP Leak", value);
            }
        }

        /// <summary>  Automatically protect when connected to unsecured Wi-Fi Hotspot. </summary>
        public bool UnsafeWiFiHotspots {
            get { return UserSettingsService.TurnOnForUnsafeHotspots.Value; }
            set {
                UserSettingsService.TurnOnForUnsafeHotspots.Value = value;
                ProcessSwitch("Unsafe WiFi Hotspots", value);
            }
        }

        /// <summary>  Automatically disconnect when connected to secured Wi-Fi Hotspot. </summary>
        public bool SafeWiFiHotspots {
            get { return UserSettingsService.TurnOnForSafeHotspots.Value; }
            set {
                UserSettingsService.TurnOnForSafeHotspots.Value = value;
                ProcessSwitch("Safe WiFi Hotspots", value);
            }
        }

        /// <summary> Automatically protect when connected to any other Wi-Fi. </summary>
        public bool OtherNetworks {
            get { return UserSettingsService.TurnOnForOtherNetworks.Value; }
            set {
                UserSettingsService.TurnOnForOtherNetworks.Value = value;
                ProcessSwitch("Other", value);
            }
        }

        /// <summary>
        /// Amount of excluded domains
        /// </summary>
        public int ExcludedDomainsCount {
            get { return _excludedDomainsCount; }
            private set { SetProperty(ref _excludedDomainsCount, value); }
        }

        /// <inheritdoc />
        public override void OnNavigatedTo(NavigationContext navigationContext) {
            Check.NotNull(navigationContext, "navigationContext");
            base.OnNavigatedTo(navigationContext);

            // The count is refreshed on every visit, so it reflects edits made in the
            // exclude-domains view.
            ExcludedDomainsCount = UserSettingsService.ExcludedDomainsList.Value.Length;
            Notes = (string)navigationContext.Parameters["notes"];
            TrackUIViewEvent("Settings screen", Notes);
        }

        private void ExcludeDomains(UIEventDescription description) {
            // Analytics
            AnalyticsService.ScreenView("Settings [exclude domains]");

            // Tracking
            TrackUIClickEvent(description);

            // Navigation
            NavigateTo<ExcludeDomainsView>(description.Notes);
        }

        private void ProcessSwitch(string name, bool value) {
            var trackingValue = value ? "ON" : "OFF";
            // For example, name "Kill Switch" with value true gives "Settings [Kill Switch][ON]".
            // The invariant culture keeps the text the same in every locale.
            var screenViewName = string.Format(CultureInfo.InvariantCulture, "Settings [{0}][{1}]", name, trackingValue);

            // Analytics
            AnalyticsService.ScreenView(screenViewName);

            // Tracking
            var tracking = DataContract.Create<IUISwitchClickEvent>();
            tracking.Action = name;
            tracking.Notes = Notes;
            tracking.Placement = "Settings screen";
            // Enabled holds the raw bool alongside the "ON"/"OFF" screen name.
            tracking.Enabled = value;
            EventTracker.Track(tracking);
        }
    }
}
