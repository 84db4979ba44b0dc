/*
 * Drives a five-page onboarding carousel that advances itself every two seconds and offers skip,
 * trial, sign-in and done actions. Initialize subscribes to product changes, and OnNavigatedTo
 * resets the carousel to the first page and reads the products already available. Both paths feed
 * HandleProductsAvailable, which stores the trial product's SKU and web link. Every change of
 * SelectedIndex, whether from the timer or from the Previous and Next commands, restarts the timer
 * unless the last page is reached. Each action logs a screen view and a click before it navigates,
 * opens a browser, quits, or calls the trial controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Foundation.Common;
using Foundation.Vpn.Sdk.Entity;
using Foundation.Vpn.Sdk.Exceptions;
using Foundation.Vpn.Sdk.NativeVpn;
using NLog;
using Prism.Commands;
using Prism.Regions;
using Unity;
using Velbelor.Windows.Client.Ads;
using Velbelor.Windows.Client.Api;
using Velbelor.Windows.Client.Settings;
using Velbelor.Windows.Client.Ui.Controls;
using Velbelor.Windows.Dialogs;
using Velbelor.Windows.Dialogs.VmInterfaces;
using Velbelor.Windows.Interface.Services.Settings;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Trial;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.Launch;
using Velbelor.Windows.Services.Resources;
using Velbelor.Windows.Services.Settings;
using Velbelor.Windows.Services.Subscription;

namespace Velbelor.Windows.Application.Views.OnBoarding
{
    internal sealed class OnBoardingViewModel : VelbelorViewModelBase
    {
        /// <summary>
        /// One timer is shared by the SelectedIndex setter and OnTimerTick, and its two-second
        /// interval is the pause before the carousel moves on.
        /// </summary>
        private readonly DispatcherTimer _timer;
        private int _selectedIndex;
        private string _trialSku;
        private Uri _trialUrl;
        private List<string> _items;

        [Dependency] internal IApplicationLaunchStrategy ApplicationLaunchStrategy { set; get; }
        [Dependency] internal ITrialController           TrialController           { set; get; }

        public OnBoardingViewModel()
        {
            // -1 marks that no page is shown yet, so IsFirst and IsLast are both false until
            // OnNavigatedTo selects page 0. The field is set directly, so the setter's timer logic
            // does not run here.
            _selectedIndex = -1;

            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(2.0);
            _timer.Tick += OnTimerTick;
            // The timer stays idle until the first SelectedIndex assignment starts it.
            _timer.Stop();

            // Items.Count sets the last valid index, which is four for these five entries. The
            // setter, IsLast, Next and the tick handler all depend on it.
            Items = new List<string>
                    {
                        Resources.ONBOARDING_PAGE_TEXT_1,
                        Resources.ONBOARDING_PAGE_TEXT_2,
                        Resources.ONBOARDING_PAGE_TEXT_3,
                        Resources.ONBOARDING_PAGE_TEXT_4,
                        Resources.ONBOARDING_PAGE_TEXT_5,
                    };
        }

        public string TrialSku
        {
            set => SetProperty(ref _trialSku, value);
            get => _trialSku;
        }

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand around its handler.
        /// </summary>
        public ICommand SkipCommand            => new DelegateCommand<UIEventDescription>(OnSkipSelected);
        public ICommand StartTrialCommand      => new DelegateCommand<UIEventDescription>(OnStartTrialSelected);
        public ICommand SignInCommand          => new DelegateCommand<UIEventDescription>(OnSignInSelected);
        public ICommand PreviousCommand        => new DelegateCommand<UIEventDescription>(Previous);
        public ICommand NextCommand            => new DelegateCommand<UIEventDescription>(Next);
        public ICommand DoneCommand            => new DelegateCommand<UIEventDescription>(Done);

        public List<string> Items
        {
            set => _items = value;
            get => _items;
        }
        
        public int SelectedIndex
        {
            set
            {
                // IsFirst and IsLast are computed from this index and have no backing fields, so
                // their change notifications are raised by hand.
                SetProperty(ref _selectedIndex, value);
                RaisePropertyChanged(nameof(IsFirst));
                RaisePropertyChanged(nameof(IsLast));
                // Stopping the timer before the conditional start restarts the interval, so after
                // a manual Previous or Next the new page gets a full two seconds before the next
                // automatic step.
                _timer.Stop();

                // With five items the timer is restarted for indexes 0 to 3. Reaching index 4
                // leaves it stopped, which ends the automatic advance.
                if (SelectedIndex < Items.Count - 1)
                {
                    _timer.Start();
                }
            }
            get => _selectedIndex;
        }

        public bool IsFirst => SelectedIndex == 0;
        public bool IsLast  => SelectedIndex == Items.Count - 1;

        private Uri TrialUrl
        {
            set => SetProperty(ref _trialUrl, value);
            get => _trialUrl;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Later changes to the product list reach HandleProductsAvailable through this
            // handler, while OnNavigatedTo covers the list already present at navigation.
            SubscriptionService.AvailableProductsChanged += OnAvailableProductsChanged;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Guard.NotNull(navigationContext, nameof(navigationContext));
            base.OnNavigatedTo(navigationContext);

            // Notes arrive as a navigation parameter cast to string, and they also label the view
            // tracking event below.
            Notes = (string) navigationContext.Parameters[NavigationParameterNames.Notes];

            TrackUIViewEvent("OnBoardingView", Notes);

            // Setting 0 rewinds the carousel on every navigation and starts the timer through the
            // setter.
            SelectedIndex = 0;

            var products = SubscriptionService.AvailableProducts;
            HandleProductsAvailable(products);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            Guard.NotNull(navigationContext, nameof(navigationContext));
            base.OnNavigatedFrom(navigationContext);
            // Notes are written back into the outgoing context so the next view receives them.
            navigationContext.Parameters.Add(NavigationParameterNames.Notes, Notes);
        }

        private void OnAvailableProductsChanged(object                                                  sender,
                                                ValueEventArgs<ICollection<Services.Subscription.ProductInfo>> e)
        {
            HandleProductsAvailable(e.Value);
        }

        private void HandleProductsAvailable(ICollection<Services.Subscription.ProductInfo> products)
        {
            Guard.NotNull(products, nameof(products));
            
            // Only the first product flagged as an option trial is used, and its Id and web link
            // feed TrialSku and the Start Trial command.
            var product = products.FirstOrDefault(x => x.IsOptionTrial);

            TrialSku = product.Id;
            TrialUrl = product.LinkToWeb;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Math.Min caps the index at the last page. For example, from index 3 of 5 items it
            // becomes 4, and the setter then leaves the timer stopped.
            SelectedIndex = Math.Min(SelectedIndex + 1, Items.Count - 1);
        }

        private void OnSkipSelected(UIEventDescription description)
        {
            AnalyticsService.ScreenView("OnBoardingView Skip Tap");
            TrackUIClickEvent(description);

            // Navigation to the main view carries the action taken from the click description.
            NavigateTo<MainView>(description.Action);
        }

        private void OnStartTrialSelected(UIEventDescription description)
        {
            AnalyticsService.ScreenView("OnBoardingView Trial Tap");
            
            BrowserService.OpenUrl(TrialUrl);
            // The browser is opened and the onboarding page recorded as the purchase screen before
            // QuitApplication is called below.
            SettingsService.PurchaseScreen.Value = NavigationPageNames.OnBoarding;
            
            TrackUIClickEvent(description);
            ApplicationLaunchStrategy.QuitApplication();
        }

        private void OnSignInSelected(UIEventDescription description)
        {
            AnalyticsService.ScreenView("OnBoardingView Sign In Tap");

            TrackUIClickEvent(description);
            // The placement becomes the Notes value for the menu view, and the second entry asks
            // that view to open the sign-in page on load.
            var navigationParameters = new NavigationParameters
                                       {
                                           {
                                               NavigationParameterNames.Notes,
                                               description.Placement
                                           },
                                           {
                                               NavigationParameterNames.OpenSignInPageOnLoad,
                                               true
                                           }
                                       };
            NavigateTo<MenuView>(navigationParameters);
        }

        private void Previous(UIEventDescription description)
        {
            AnalyticsService.ScreenView("OnBoardingView Previous Tap");
            TrackUIClickEvent(description);
            // The bound check keeps the index from going below 0, the first page.
            if (SelectedIndex > 0)
            {
                SelectedIndex--;
            }
        }

        private void Next(UIEventDescription description)
        {
            AnalyticsService.ScreenView("OnBoardingView Next Tap");
            TrackUIClickEvent(description);
            // The bound check stops at the last page, and reaching it also leaves the timer
            // stopped through the setter.
            if (SelectedIndex < Items.Count - 1)
            {
                SelectedIndex++;
            }
        }

        private void Done(UIEventDescription description)
        {
            AnalyticsService.ScreenView("OnBoardingView Done Tap");
            TrackUIClickEvent(description);
            
            // Unlike Skip and Sign In, Done does not navigate from here; it calls the trial
            // controller with the name of this screen.
            TrialController.Show("OnBoarding");
        }
    }
}
