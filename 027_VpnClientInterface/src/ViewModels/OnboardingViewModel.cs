/*
 * Runs the onboarding carousel and its exit paths. SelectedIndex is the hub: setting it refreshes
 * IsFirst and IsLast and restarts a two-second DispatcherTimer that steps forward until the last
 * of the five items. The user's Previous and Next buttons and the timer therefore share one code
 * path. Trial product data comes from the subscription service; it is read on navigation,
 * refreshed on change, and StartTrial opens its web link. The other commands leave the carousel:
 * Skip goes to the main view, SignIn to the menu with a sign-in request, and Done to the trial
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Foundation.Annotations;
using Foundation.Common;
using Prism.Commands;
using Prism.Regions;
using Unity;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Trial;
using Velbelor.Windows.Interface.Properties;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.Subscription;
using IDialogService = Velbelor.Windows.Dialogs.Service.IDialogService;

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class OnboardingViewModel : VelbelorViewModelBase
    {
        private readonly DispatcherTimer _carouselTimer;

        private string _trialSku;
        private Uri _trialUrl;
        /// <summary>
        /// -1 means no slide is selected yet, so IsFirst and IsLast are both false until
        /// OnNavigatedTo sets 0.
        /// </summary>
        private int _selectedIndex = -1;

        public OnboardingViewModel()
        {
            _carouselTimer = new DispatcherTimer();
            _carouselTimer.Interval = TimeSpan.FromSeconds(2);
            _carouselTimer.Tick += OnCarouselTimerTick;
            _carouselTimer.Stop();

            // The entries are the resource key names themselves (via nameof), not the localized
            // texts. Their count sets the carousel's last index, which is 4 here.
            Items = new List<string>
            {
                nameof(Resources.OnBoarding1),
                nameof(Resources.OnBoarding2),
                nameof(Resources.OnBoarding3),
                nameof(Resources.OnBoarding4),
                nameof(Resources.OnBoarding5)
            };
        }

        public string TrialSku
        {
            get { return _trialSku; }
            set { SetProperty(ref _trialSku, value); }
        }

        public ICommand SkipCommand => new DelegateCommand<UIEventDescription>(Skip);

        public ICommand StartTrialCommand => new DelegateCommand<UIEventDescription>(StartTrial);

        public ICommand SignInCommand => new DelegateCommand<UIEventDescription>(SignIn);

        public ICommand PreviousCommand => new DelegateCommand<UIEventDescription>(Previous);

        public ICommand NextCommand => new DelegateCommand<UIEventDescription>(Next);

        public ICommand DoneCommand => new DelegateCommand<UIEventDescription>(Done);

        public List<string> Items { get; set; }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Property notifications go out before the timer logic, and the timer is reset on
                // every assignment, even one that repeats the same value.
                SetProperty(ref _selectedIndex, value);
                RaisePropertyChanged(nameof(IsFirst));
                RaisePropertyChanged(nameof(IsLast));

                // Stopping first resets the two-second wait on each change, so a manual step gets
                // a full interval. Example with five items: index 3 restarts the timer, a tick
                // moves to 4, and 4 < 4 fails, so the carousel stays on the last slide.
                _carouselTimer.Stop();
                if (SelectedIndex < Items.Count - 1)
                {
                    _carouselTimer.Start();
                }
            }
        }

        public bool IsFirst => SelectedIndex == 0;

        public bool IsLast => SelectedIndex == Items.Count - 1;

        [Dependency]
        internal LaunchStrategy.IApplicationLaunchStrategy ApplicationLaunchStrategy { get; set; }

        [Dependency]
        internal ITrialController TrialController { get; set; }

        private Uri TrialUrl
        {
            get { return _trialUrl; }
            set { SetProperty(ref _trialUrl, value); }
        }

        public override void Initialize()
        {
            base.Initialize();

            SubscriptionService.AvailableProductsChanged += SubscriptionServiceOnAvailableProductsChanged;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Check.NotNull(navigationContext, nameof(navigationContext));
            base.OnNavigatedTo(navigationContext);

            Notes = (string)navigationContext.Parameters["notes"];
            TrackUIViewEvent("Onboarding", Notes);

            // Entering the view always restarts the carousel at the first slide, which also starts
            // the timer.
            SelectedIndex = 0;

            var products = SubscriptionService.AvailableProducts;
            UpdateAvailableProducts(products);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            Check.NotNull(navigationContext, nameof(navigationContext));
            base.OnNavigatedFrom(navigationContext);

            // Hands this view's notes on to the view navigated to next, which reads them from its
            // own "notes" parameter.
            navigationContext.Parameters.Add("notes", Notes);
        }

        private void SubscriptionServiceOnAvailableProductsChanged(object sender, ValueEventArgs<ICollection<ProductInfo>> e)
        {
            UpdateAvailableProducts(e.Value);
        }

        private void UpdateAvailableProducts(ICollection<ProductInfo> products)
        {
            Check.NotNull(products, nameof(products));

            // The first product flagged as a trial wins. If there is none, the earlier SKU and URL
            // are kept.
            var trialProduct = products.FirstOrDefault(x => x.IsOptionTrial);
            if (trialProduct == null)
            {
                return;
            }

            TrialSku = trialProduct.Id;
            TrialUrl = trialProduct.LinkToWeb;
        }

        private void OnCarouselTimerTick(object sender, EventArgs e)
        {
            // Math.Min clamps at the last index, and the setter does not restart the timer there.
            SelectedIndex = Math.Min(SelectedIndex + 1, Items.Count - 1);
        }

        private void Skip(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Onboarding [skip]");
            TrackUIClickEvent(description);

            this.NavigateTo<MainView>(description.Action);
        }

        private void StartTrial(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Onboarding [start trial]");

            // Opens whatever trial link UpdateAvailableProducts last stored, then records this
            // screen as the purchase origin before handing over to the launch strategy.
            BrowserService.OpenUrl(TrialUrl);
            SettingsService.PurchaseScreen.Value = "Onboarding Screen";

            TrackUIClickEvent(description);
            ApplicationLaunchStrategy.Execute();
        }

        private void SignIn(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Onboarding [sign in]");
            TrackUIClickEvent(description);

            // MenuViewModel opens the sign-in dialog when it sees "signin" = true and the device
            // is not linked.
            var navigationParameters = new NavigationParameters
            {
                { "notes", description.Placement },
                { "signin", true }
            };

            this.NavigateTo<MenuView>(navigationParameters);
        }

        private void Previous(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Onboarding [previous]");
            TrackUIClickEvent(description);

            // The bounds checks keep the index within 0..Items.Count-1. At an edge the click is
            // still tracked, but the slide does not move.
            if (SelectedIndex > 0)
            {
                SelectedIndex--;
            }
        }

        private void Next(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Onboarding [next]");
            TrackUIClickEvent(description);

            if (SelectedIndex < Items.Count - 1)
            {
                SelectedIndex++;
            }
        }

        private void Done(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Onboarding [done]");
            TrackUIClickEvent(description);

            TrialController.Show("welcome");
        }
    }
}
