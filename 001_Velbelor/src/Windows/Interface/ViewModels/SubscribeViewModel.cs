/*
 * Runs the subscription screen. It offers the first non-trial one-month and twelve-month products
 * from the subscription service and re-picks them whenever the available products change. On each
 * navigation to the screen it reads the notes and user type parameters, tracks the view, refreshes
 * the subscription configuration and listens for user type changes until navigation away. When the
 * user becomes premium, or a plan is chosen, it goes back to the main view. Choosing a plan
 * records analytics, opens the plan's URL in the browser and stores the purchase screen name in
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Velbelor.Windows.Dialogs.Services;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.Subscription;
using Foundation.Common;
using JetBrains.Annotations;
using NLog;
using Prism.Commands;
using Prism.Regions;
using Unity;

// ReSharper disable StringLiteralTypo

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class SubscribeViewModel : VelbelorViewModelBase
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private ICommand _processSubscriptionCommand;
        private ProductInfo _monthlyPlan;
        private ProductInfo _annualPlan;
        /// <summary>
        /// Null when the navigation parameter holds null.
        /// </summary>
        private UserType? _type;

        [Dependency]
        public LinkingButtonViewModel LinkingButtonViewModel { get; [UsedImplicitly] set; }

        /// <summary>
        /// Created on first read and reused afterwards. The command parameter must be a
        /// UIEventDescription whose Parameter holds a Uri.
        /// </summary>
        public ICommand ProcessSubscriptionCommand => _processSubscriptionCommand
            ?? (_processSubscriptionCommand = new DelegateCommand<Tracking.UIEventDescription>(ProcessSubscription));

        /// <summary>
        /// Monthly plan product type.
        /// </summary>
        public ProductInfo MonthlyPlan
        {
            get { return _monthlyPlan; }
            set { SetProperty(ref _monthlyPlan, value, nameof(MonthlyPlan)); }
        }

        /// <summary>
        /// Annual plan product type.
        /// </summary>
        public ProductInfo AnnualPlan
        {
            get { return _annualPlan; }
            set { SetProperty(ref _annualPlan, value, nameof(AnnualPlan)); }
        }

        public UserType? Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }

        [Dependency]
        internal IUserService UserService { get; [UsedImplicitly] set; }

        public override void Initialize()
        {
            base.Initialize();

            // Attached once per initialization rather than per navigation, so the plans keep
            // tracking product changes while the screen is not shown.
            SubscriptionService.AvailableProductsChanged += OnAvailableProductsChanged;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Argument.MustNotBeNull(navigationContext, nameof(navigationContext));

            base.OnNavigatedTo(navigationContext);

            Notes = (string)navigationContext.Parameters["Notes"];
            // Unboxing a null parameter into the nullable type yields null. A value of another
            // type throws InvalidCastException.
            Type = (UserType?)navigationContext.Parameters["UserType"];

            TrackUIViewEvent("Subscribe", Notes);

            UpdatePlans();

            SubscriptionService.UpdateSubscriptionConfiguration();
            // Paired with the removal in OnNavigatedFrom, so each visit holds at most one handler.
            UserService.UserTypeChanged += HandleUserTypeChanged;
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            Argument.MustNotBeNull(navigationContext, nameof(navigationContext));

            base.OnNavigatedFrom(navigationContext);

            UserService.UserTypeChanged -= HandleUserTypeChanged;
        }

        private void UpdatePlans()
        {
            // Either plan is null when no match exists. For example, with products of 1 month
            // trial, 1 month and 12 months, the monthly plan is the second product and the annual
            // plan the third.
            MonthlyPlan = SubscriptionService.AvailableProducts.FirstOrDefault(x => x.DurationMonths == 1 && !x.IsOptionTrial);
            AnnualPlan = SubscriptionService.AvailableProducts.FirstOrDefault(x => x.DurationMonths == 12 && !x.IsOptionTrial);
        }

        private void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}.{1}: {2}", nameof(SubscribeViewModel), nameof(HandleUserTypeChanged), e.Value);
            // Any other user type leaves the screen in place.
            if (e.Value == UserType.Premium)
            {
                Logger.Info(CultureInfo.InvariantCulture, "{0}: has changed to premium", nameof(SubscribeViewModel));
                this.NavigateTo<MainView>(string.Empty);
            }
        }

        private void OnAvailableProductsChanged(object sender, ValueEventArgs<ICollection<ProductInfo>> args)
        {
            UpdatePlans();
        }

        private void ProcessSubscription(Tracking.UIEventDescription arg)
        {
            TrackUIClickEvent(arg);

            var sku = arg.ProductSku;
            // Throws InvalidCastException if Parameter is not a Uri.
            var url = (Uri)arg.Parameter;

            // A sku of "abc" is reported as "Subscribe-abc".
            AnalyticsService.ScreenView(string.Format(CultureInfo.InvariantCulture, "Subscribe-{0}", sku));

            BrowserService.OpenUrl(url);

            // Records this screen as the place where the purchase began.
            SettingsService.PurchaseScreen.Value = "Subscribe";

            this.NavigateTo<MainView>(string.Empty);
        }
    }
}
