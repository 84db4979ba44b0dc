/*
 * Backs the app menu screen: four lazily created commands lead to premium purchase, contact,
 * settings and about screens, and each click is tracked before navigating. Navigating here copies
 * the current subscription snapshot (user type, linked and maximum devices) into bindable
 * properties. Initialize subscribes to subscription changes, which keep those properties current
 * afterwards. A navigation flag can also open the sign-in dialog when the device is not yet
 * linked.
 */
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Infrastructure.Events;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Util;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Services.Subscription;
using Prism.Commands;
using Prism.Regions;
using Unity;
using System.Windows.Input;

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class MenuViewModel : VelbelorViewModelBase
    {
        /// <summary>
        /// Each command is built on first read of its property and then reused, so bindings always
        /// get the same instance.
        /// </summary>
        private ICommand _goPremiumCommand;
        private ICommand _showContactUsCommand;
        private ICommand _showSettingsCommand;
        private ICommand _showAboutCommand;
        private UserType _userType;
        private int _linkedDevices;
        private int _maxDevices;

        /// <summary>
        /// The [Dependency] attribute makes Unity set this property after construction rather than
        /// through the constructor.
        /// </summary>
        [Dependency]
        public LinkingButtonViewModel LinkingButtonViewModel { get; set; }

        public ICommand GoPremiumCommand => _goPremiumCommand ?? (_goPremiumCommand = new DelegateCommand<UIEventDescription>(OnGoPremium));

        public ICommand ShowContactUsCommand => _showContactUsCommand ?? (_showContactUsCommand = new DelegateCommand<UIEventDescription>(OnShowContactUs));

        public ICommand ShowSettingsCommand => _showSettingsCommand ?? (_showSettingsCommand = new DelegateCommand<UIEventDescription>(OnShowSettings));

        public ICommand ShowAboutCommand => _showAboutCommand ?? (_showAboutCommand = new DelegateCommand<UIEventDescription>(OnShowAbout));

        public UserType UserType
        {
            get => _userType;
            set => SetProperty(ref _userType, value);
        }

        public int LinkedDevices
        {
            get => _linkedDevices;
            set => SetProperty(ref _linkedDevices, value);
        }

        public int MaxDevices
        {
            get => _maxDevices;
            set => SetProperty(ref _maxDevices, value);
        }

        [Dependency]
        internal IDialogService DialogService { get; set; }

        public override void Initialize()
        {
            base.Initialize();

            // OnNavigatedTo copies the subscription values only once per visit, so this handler is
            // what updates them while the menu is showing.
            SubscriptionService.SubscriptionInfoChanged += OnSubscriptionInfoChanged;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Validate.Argument(navigationContext).IsNotNull();

            base.OnNavigatedTo(navigationContext);

            // The placement passed by the caller is kept in Notes and sent with the view event on
            // the next line.
            Notes = (string) navigationContext.Parameters["placement"];

            TrackUIViewEvent("income_start_view", Notes);

            UserType = SubscriptionService.SubscriptionInfo.UserType;
            LinkedDevices = SubscriptionService.SubscriptionInfo.LinkedDevices;
            MaxDevices = SubscriptionService.SubscriptionInfo.MaxDevices;

            // ContainsKey is checked before the unboxing cast, so a navigation without this key
            // never reaches the cast. The sign-in dialog opens only when the flag is true and the
            // device is NotLinked.
            if (navigationContext.Parameters.ContainsKey("LinkingDialogOpen") && 
                (bool) navigationContext.Parameters["LinkingDialogOpen"] && 
                SettingsService.LinkingStatus.Value == Velbelor.Windows.Services.Linking.DeviceLinkingStatus.NotLinked)
            {
                DialogService.Show<SignInDialog>(null, false);
            }
        }

        protected override void GoBack(UIEventDescription description)
        {
            TrackUIClickEvent(description);
            // Returns to the main view with empty notes, unlike the other screens, which pass
            // description.Notes.
            NavigateTo<MainView>("");
        }

        private void OnShowSettings(UIEventDescription description)
        {
            AnalyticsService.ScreenView("sett_screen_view");
            TrackUIClickEvent(description);
            NavigateTo<SettingsView>(description.Notes);
        }

        private void OnShowAbout(UIEventDescription description)
        {
            AnalyticsService.ScreenView("about_view");
            TrackUIClickEvent(description);
            NavigateTo<AboutView>(description.Notes);
        }

        private void OnGoPremium(UIEventDescription description)
        {
            // For premium users the command does nothing at all, not even click tracking.
            if (UserType == UserType.Premium)
            {
                return;
            }

            TrackUIClickEvent(description);

            // The subscription screen gets the click's placement and always the General
            // subscription type.
            NavigateTo<SubscriptionView>(new NavigationParameters
            {
                {"placement", description.Placement},
                {"subscription-type", SubscriptionType.General}
            });
        }

        private void OnSubscriptionInfoChanged(object sender, Foundation.Common.ValueEventArgs<Services.Subscription.SubscriptionInfo> e)
        {
            // All three values come from the event payload and overwrite those copied in
            // OnNavigatedTo.
            UserType = e.Value.UserType;
            LinkedDevices = e.Value.LinkedDevices;
            MaxDevices = e.Value.MaxDevices;
        }

        private void OnShowContactUs(UIEventDescription description)
        {
            AnalyticsService.ScreenView("contact_us_view");
            TrackUIClickEvent(description);
            NavigateTo<ContactUsView>(description.Notes);
        }
    }
}
