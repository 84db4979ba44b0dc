/*
 * Backs the application settings dialog. Each switch property reads and writes a setting on
 * UserSettingsService, and every write also sends an analytics screen view and a switch-click
 * tracking event through ScreenView. On navigation, it counts the excluded domains and stores the
 * settings type from the navigation parameters in Notes. That Notes value then travels with each
 * later switch event and with the navigation to the excluded-domains view.
 */
using System;
using System.Windows.Input;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Unity;
using Unity;

using Velbelor.Windows.Infrastructure.Settings;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.UserSettings;

namespace Velbelor.Windows.User.Dialogs
{
    internal sealed partial class SettingsApplicationDialogViewModel : VelbelorViewModelBase
    {
        private int _excludedDomainsCount;

        [Dependency]
        internal IUserSettingsService UserSettingsService { get; set; }

        /// <summary>
        /// A new DelegateCommand is created on each read of this property.
        /// </summary>
        public ICommand ExcludeDomainsCommand { get { return new DelegateCommand<UIEventDescription>(ExcludeDomains); } }

        public bool ReconnectAutomatically
        {
            get { return UserSettingsService.ReconnectAutomatically.Value; }
            set
            {
                UserSettingsService.ReconnectAutomatically.Value = value;
                // The setting is stored before it is reported, and there is no equality check, so
                // a write that leaves the value the same is still reported.
                ScreenView(kReconnectAutomatically, value);
            }
        }

        public bool KillSwitch
        {
            get { return UserSettingsService.KillSwitch.Value; }
            set
            {
                UserSettingsService.KillSwitch.Value = value;
                ScreenView(kKillSwitch, value);
            }
        }

        public bool PreventIPLeak
        {
            get { return UserSettingsService.PreventIPLeaks.Value; }
            set
            {
                UserSettingsService.PreventIPLeaks.Value = value;
                ScreenView(kPreventIPLeak, value);
            }
        }

        public bool UnsafeWiFiHotspots
        {
            get { return UserSettingsService.TurnOnForUnsafeHotspots.Value; }
            set
            {
                UserSettingsService.TurnOnForUnsafeHotspots.Value = value;
                ScreenView(kUnsafeWiFiHotspots, value);
            }
        }

        public bool SafeWiFiHotspots
        {
            get { return UserSettingsService.TurnOnForSafeHotspots.Value; }
            set
            {
                UserSettingsService.TurnOnForSafeHotspots.Value = value;
                ScreenView(kSafeWiFiHotspots, value);
            }
        }

        public bool OtherNetworks
        {
            get { return UserSettingsService.TurnOnForOtherNetworks.Value; }
            set
            {
                UserSettingsService.TurnOnForOtherNetworks.Value = value;
                ScreenView(kOtherNetworks, value);
            }
        }

        public int ExcludedDomainsCount
        {
            get { return _excludedDomainsCount; }
            // The setter is private because the count is taken as a snapshot in OnNavigatedTo and
            // refreshed on each navigation here.
            private set { SetProperty(ref _excludedDomainsCount, value); }
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (navigationContext == null)
            {
                throw new ArgumentNullException("navigationContext");
            }

            base.OnNavigatedTo(navigationContext);

            // The count is the length of the stored array; for example, three excluded domains
            // show as 3.
            ExcludedDomainsCount = UserSettingsService.ExcludedDomainsList.Value.Length;

            // The parameter stored under kSettingsType must be a string or null, or the cast
            // throws. Notes keeps this value for the whole visit, and ScreenView copies it onto
            // each switch event.
            Notes = (string)navigationContext.Parameters[SettingsView.kSettingsType];
            TrackUIViewEvent(kSettingsDialog, Notes);
        }

        private void ExcludeDomains(UIEventDescription description)
        {
            AnalyticsService.ScreenView("SettingsApp>ExcludeDomains");
            TrackUIClickEvent(description);
            // The click's Notes are passed on as the navigation note for the excluded-domains
            // view.
            this.NavigateTo<ExcludeDomainsView>(description.Notes);
        }

        private void ScreenView(string view, bool enabled)
        {
            const string kEnabled = "Enabled";
            const string kDisabled = "Disabled";
            // For example, view "X" with enabled true gives "SettingsApp>X>Enabled". The invariant
            // culture keeps the text independent of the user's locale.
            string screenView = String.Format(System.Globalization.CultureInfo.InvariantCulture, "SettingsApp>{0}>{1}", view, enabled ? kEnabled : kDisabled);
            AnalyticsService.ScreenView(screenView);

            // Along with the screen view, a structured switch event records the action, its new
            // state, the dialog placement and the current Notes.
            var evt = DataContract.Create<IUISwitchClickEvent>();
            evt.Action = view;
            evt.Notes = Notes;
            evt.Placement = kSettingsDialog;
            evt.Enabled = enabled;

            EventTracker.Track(evt);
        }
    }
}
