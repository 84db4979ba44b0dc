/*
 * Backs the menu screen. It mirrors the user's subscription type and the linked and maximum device
 * counts from the subscription service, and turns menu clicks into analytics plus navigation.
 * OnNavigatedTo reads the three values once, and the handler that Initialize subscribes keeps them
 * current afterwards. Each click handler records a click event, and most also log a screen view,
 * before navigating to a target view with either the click's notes or a parameter set. Arriving
 * with a true "signin" parameter on an unlinked device opens the sign-in dialog over the menu.
 */
using System.Windows.Input;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Extensions;
using Prism.Commands;
using Prism.Regions;
using Unity;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.ViewModels.Enums;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.Subscription;
using IDialogService = Velbelor.Windows.Dialogs.Service.IDialogService;

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class MenuViewModel : VelbelorViewModelBase
    {
        /// <summary>
        /// Each command field starts null and is filled on the first read of its property, so every
        /// binding shares one instance per view model.
        /// </summary>
        private ICommand _goPremiumCommand;
        private ICommand _showContactUsControlCommand;
        private ICommand _showSettingsCommand;
        private ICommand _showAboutCommand;
        private UserType _userType;
        private int _linkedDevices;
        private int _maxDevices;

        [Dependency]
        public LinkingButtonViewModel LinkingButtonViewModel { get; set; }

        public ICommand GoPremiumCommand => _goPremiumCommand ?? (_goPremiumCommand = new DelegateCommand<UIEventDescription>(ProcessGoPremium));

        public ICommand ShowContactUsCommand => _showContactUsControlCommand ?? (_showContactUsControlCommand = new DelegateCommand<UIEventDescription>(ShowContactUsControl));

        public ICommand ShowSettingsCommand => _showSettingsCommand ?? (_showSettingsCommand = new DelegateCommand<UIEventDescription>(ShowSettings));

        public ICommand ShowAboutCommand => _showAboutCommand ?? (_showAboutCommand = new DelegateCommand<UIEventDescription>(ShowAbout));

        public UserType UserType
        {
            get { return _userType; }
            set { SetProperty(ref _userType, value); }
        }

        public int LinkedDevices
        {
            get { return _linkedDevices; }
            set { SetProperty(ref _linkedDevices, value); }
        }

        public int MaxDevices
        {
            get { return _maxDevices; }
            set { SetProperty(ref _maxDevices, value); }
        }

        [Dependency]
        internal IDialogService DialogService { get; set; }

        public override void Initialize()
        {
            base.Initialize();

            SubscriptionService.SubscriptionInfoChanged += SubscriptionServiceOnSubscriptionInfoChanged;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Check.NotNull(navigationContext, nameof(navigationContext));
            base.OnNavigatedTo(navigationContext);

            // The notes from the previous view label the view-tracking event. The cast fails if
            // the stored value is not a string.
            Notes = (string)navigationContext.Parameters["notes"];
            TrackUIViewEvent("Menu screen", Notes);

            // This is a snapshot of the current subscription. Later changes arrive through
            // SubscriptionServiceOnSubscriptionInfoChanged.
            UserType = SubscriptionService.SubscriptionInfo.UserType;
            LinkedDevices = SubscriptionService.SubscriptionInfo.LinkedDevices;
            MaxDevices = SubscriptionService.SubscriptionInfo.MaxDevices;

            // ContainsKey guards the bool cast, and the dialog opens only when all three
            // conditions hold. For example, OnboardingViewModel.SignIn passes "signin" = true, but
            // a device whose linking status is anything other than NotLinked still skips the
            // dialog.
            if (navigationContext.Parameters.ContainsKey("signin")
                && (bool)navigationContext.Parameters["signin"]
                && SettingsService.LinkingStatus.Value == DeviceLinkingStatus.NotLinked)
            {
                DialogService.Show<SignInDialog>();
            }
        }

        protected override void GoBack(UIEventDescription description)
        {
            TrackUIClickEvent(description);

            // Back always returns to the main view, with empty notes.
            this.NavigateTo<MainView>(string.Empty);
        }

        private void ShowSettings(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Menu [settings]");
            TrackUIClickEvent(description);

            this.NavigateTo<SettingsView>(description.Notes);
        }

        private void ShowAbout(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Menu [about us]");
            TrackUIClickEvent(description);

            this.NavigateTo<AboutView>(description.Notes);
        }

        private void ProcessGoPremium(UIEventDescription description)
        {
            // Premium users get no paywall and no tracked click. Other users go to the
            // subscription view, with the click's Placement (not its Notes) as notes and the
            // general paywall type.
            if (UserType == UserType.Premium)
            {
                return;
            }

            TrackUIClickEvent(description);

            var navigationParameters = new NavigationParameters
            {
                { "notes", description.Placement },
                { "type", PaywallType.General }
            };

            this.NavigateTo<SubscriptionView>(navigationParameters);
        }

        /// <summary>
        /// Runs on every subscription change and copies the same three values that OnNavigatedTo
        /// reads, so the bound menu text updates while the menu is shown.
        /// </summary>
        private void SubscriptionServiceOnSubscriptionInfoChanged(object sender, ValueEventArgs<SubscriptionInfo> e)
        {
            UserType = e.Value.UserType;
            LinkedDevices = e.Value.LinkedDevices;
            MaxDevices = e.Value.MaxDevices;
        }

        private void ShowContactUsControl(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Menu [contact support]");
            TrackUIClickEvent(description);

            this.NavigateTo<ContactUsView>(description.Notes);
        }
    }
}
