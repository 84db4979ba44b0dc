/*
 * Shared base for the screen view models: it receives the common services by Unity property
 * injection, offers cached close, back and minimize commands, and keeps the Notes string passed
 * between screens. NavigateTo builds parameters carrying "notes" and asks the navigation service
 * to show the named view in "MainRegion", where the target's OnNavigatedTo reads the value back.
 * Initialize subscribes to subscription changes and mirrors premium status, email and device
 * linking state into the settings service. Click handlers log through TrackUIClickEvent before
 * publishing window events on the aggregator.
 */
using System.Windows.Input;
using Velbelor.Windows.Interface.Events;
using Velbelor.Windows.Infrastructure.Events;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Prism.Commands;
using Prism.Regions;
using Velbelor.Windows.Infrastructure;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Analytics;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Browser;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.VirtualLocation;

namespace Velbelor.Windows.Interface.ViewModels {
    /// <summary>
    /// Base view model to be inherited by all view models in the project.
    /// If you are using this you probably want to know about <see cref="INavigationAware"/>
    /// and <see cref="RegionManager"/>.
    /// </summary>
    public abstract class VelbelorViewModelBase : ViewModelBase {
        /// <summary>
        /// Each command is created on first read and then reused, so bindings get the same instance
        /// every time.
        /// </summary>
        private ICommand _closeCommand;
        private ICommand _goBackCommand;
        private ICommand _minimizeCommand;
        private string _notes;

        [Unity.Dependency]
        internal IMetaEventTracker EventTracker { get; set; }

        [Unity.Dependency]
        internal IAnalyticsService AnalyticsService { get; set; }

        [Unity.Dependency]
        internal IBrowserService BrowserService { get; set; }

        [Unity.Dependency]
        internal IConnectionService ConnectionService { get; set; }

        [Unity.Dependency]
        internal IVirtualLocationService VirtualLocationService { get; set; }

        [Unity.Dependency]
        internal IApplicationSettingsService SettingsService { get; set; }

        [Unity.Dependency]
        internal ISubscriptionService SubscriptionService { get; set; }

        [Unity.Dependency]
        internal INavigationService NavigationService { get; set; }

        public string Notes {
            get { return _notes; }
            set { SetProperty(ref _notes, value); }
        }

        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (
                    _closeCommand = new DelegateCommand<UIEventDescription>(Close));
            }
        }

        public ICommand GoBackCommand
        {
            get { return _goBackCommand ?? (_goBackCommand = new DelegateCommand<UIEventDescription>(GoBack)); }
        }

        public ICommand MinimizeCommand
        {
            get { return _minimizeCommand ?? (_minimizeCommand = new DelegateCommand<UIEventDescription>(Minimize)); }
        }

        public override void Initialize() {
            base.Initialize();
            // SubscriptionService must be injected before Initialize runs; nothing here
            // unsubscribes the handler.
            SubscriptionService.SubscriptionInfoChanged += OnSubscriptionInfoChanged;
        }

        /// <summary>
        /// Premium flag is always written, email only when non-blank so a blank value keeps the
        /// stored address, and linking status becomes Confirmed when the email is non-blank and the
        /// status is not already Confirmed. Example: a premium user with a blank email sets
        /// IsPremium true and leaves email and linking status untouched.
        /// </summary>
        private void OnSubscriptionInfoChanged(object sender, Foundation.Common.ValueEventArgs<SubscriptionInfo> e) {
            SubscriptionInfo userSubscription = e.Value;
            var isPremium = e.Value.UserType == UserType.Premium;
            var userHasEmail = string.IsNullOrWhiteSpace(e.Value.Email);

            SettingsService.IsPremium.Value = isPremium;

            if (!string.IsNullOrWhiteSpace(userSubscription.Email)) {
                SettingsService.UserEmailAddress.Value = userSubscription.Email;
            }

            if (!userHasEmail && SettingsService.LinkingStatus.Value != DeviceLinkingStatus.Confirmed) {
                SettingsService.LinkingStatus.Value = DeviceLinkingStatus.Confirmed;
            }
        }

        /// <summary>
        /// The view name is the type's simple name, so NavigateTo&lt;SettingsView&gt;("x") shows
        /// "SettingsView" in "MainRegion" with notes "x"; notes defaults to an empty string.
        /// </summary>
        protected void NavigateTo<TView>(string notes="")
        {
            var navigateTo = new NavigationParameters {
                {"notes", notes}
            };
            NavigateTo<TView>(navigateTo);
        }

        protected void NavigateTo<TView>(NavigationParameters parameters) {
            Check.NotNull(parameters, "parameters");
            string viewName = typeof(TView).Name;

            NavigationService.Navigate("MainRegion", viewName, parameters);
        }

        protected virtual void Close(UIEventDescription description) {

            TrackUIClickEvent(description);
            EventAggregator.GetEvent<MainWindowHideEvent>().Publish();
        }

        protected virtual void GoBack(UIEventDescription description) {

            TrackUIClickEvent(description);
            NavigationService.GoBack("MainRegion");
        }

        private void Minimize(UIEventDescription description) {

            TrackUIClickEvent(description);
            EventAggregator.GetEvent<MainWindowMinimizeEvent>().Publish();
        }

        /// <summary>
        /// A null description is skipped, so commands bound without a parameter still run their
        /// action untracked.
        /// </summary>
        protected void TrackUIClickEvent(UIEventDescription description) {

            if (description != null) {
                IUIClickEvent uiClickEvent = description.CreateUIClickEvent();
                EventTracker.Track(uiClickEvent);
            }
        }

        protected void TrackUIViewEvent(string placement, string notes) {
            // The view event is built through DataContract.Create and carries the caller's
            // placement label and notes.
            IUIViewEvent viewEvent = DataContract.Create<IUIViewEvent>();
            viewEvent.Placement = placement;
            viewEvent.Notes = notes;

            EventTracker.Track(viewEvent);
        }
    }
}
