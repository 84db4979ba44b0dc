/*
 * Shows the paywall with monthly and annual plans and hands a chosen purchase to the browser.
 * Initialize subscribes to product-list changes so the plans refresh whenever the list changes.
 * Each navigation reads the notes and paywall type, tracks the view, fills the plans, asks for a
 * configuration update and listens for user type changes until OnNavigatedFrom stops. Either a
 * plan click or the user becoming premium leads back to the main view.
 */
namespace Velbelor.Windows.Interface.ViewModels {
    using System.Globalization;
    using System.Linq;
    using System.Windows.Input;
    using Foundation.Annotations;
    using Common;
    using Foundation.Common;
    using NLog;
    using Prism.Commands;
    using Prism.Regions;
    using Services.Subscription;
    using Tracking;
    using Views;
    using Unity;

    /// <summary>
    /// This view model manages the subscription webpage.
    /// </summary>
    internal sealed class SubscriptionViewModel : VelbelorViewModelBase {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        private ICommand _processSubscriptionCommand;
        private ProductInfo _monthlyPlan;
        private ProductInfo _annualPlan;
        private Enums.PaywallType _type;

        /// <summary> Property for linking button </summary>
        [Dependency]
        public LinkingButtonViewModel LinkingButtonViewModel { get; set; }

        /// <summary> Service for managing user type. Property injection needed by tests. </summary>
        [Dependency]
        internal IUserService UserService { get; set; }

        /// <summary> Command for processing a selected subscription </summary>
        public ICommand ProcessSubscriptionCommand {
            get { return _processSubscriptionCommand ?? (_processSubscriptionCommand = new DelegateCommand<UIEventDescription>(ProcessSubscription)); }
        }

        /// <summary> One month subscription information </summary>
        public ProductInfo MonthlyPlan {
            get { return _monthlyPlan; }
            set { SetProperty(ref _monthlyPlan, value); }
        }

        /// <summary> One year subscription information </summary>
        public ProductInfo AnnualPlan {
            get { return _annualPlan; }
            set { SetProperty(ref _annualPlan, value); }
        }

        /// <summary> Paywall type </summary>
        public Enums.PaywallType Type {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        /// <inheritdoc />
        public override void Initialize() {
            base.Initialize();
            SubscriptionService.AvailableProductsChanged += SubscriptionServiceOnAvailableProductsChanged;
        }

        /// <inheritdoc />
        public override void OnNavigatedTo(NavigationContext navigationContext) {
            Check.NotNull(navigationContext, "navigationContext");

            base.OnNavigatedTo(navigationContext);
            Notes = (string) navigationContext.Parameters["notes"];
            // Unboxing cast: "type" must be present and hold a PaywallType, as the bandwidth
            // dialog and location view supply.
            Type = (Enums.PaywallType) navigationContext.Parameters["type"];

            TrackUIViewEvent("Subscription Screen", Notes);
            // Plans are filled from the current list right away, and any later
            // AvailableProductsChanged refreshes them through the handler added in Initialize.
            UpdatePlans();
            SubscriptionService.UpdateSubscriptionConfiguration();
            // Added on each navigation and removed in OnNavigatedFrom, so the handler acts only
            // while this view is shown.
            UserService.UserTypeChanged += HandleUserTypeChanged;
        }

        /// <inheritdoc />
        public override void OnNavigatedFrom(NavigationContext navigationContext) {
            Check.NotNull(navigationContext, "navigationContext");
            base.OnNavigatedFrom(navigationContext);
            UserService.UserTypeChanged -= HandleUserTypeChanged;
        }

        private void UpdatePlans() {
            // Takes the first non-trial product of the given duration, or null if there is none.
            // For example, a list whose only one-month product is a trial leaves MonthlyPlan null.
            MonthlyPlan = SubscriptionService.AvailableProducts.FirstOrDefault(x => x.DurationMonths == 1 && !x.IsOptionTrial);
            AnnualPlan = SubscriptionService.AvailableProducts.FirstOrDefault(x => x.DurationMonths == 12 && !x.IsOptionTrial);
        }

        private void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e) {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", "HandleUserTypeChanged", "Value", e.Value);

            // Only a switch to premium navigates; any other user type leaves the view in place.
            if (e.Value == UserType.Premium) {
                Logger.Info(CultureInfo.InvariantCulture, "{0}: The user just has became premium, navigating to main view.", "HandleUserTypeChanged");
                NavigateTo<MainView>("");
            }
        }

        private void SubscriptionServiceOnAvailableProductsChanged(object sender, ValueEventArgs<System.Collections.Generic.ICollection<ProductInfo>> e) {
            UpdatePlans();
        }

        /// <summary>
        /// Tracks the click, records a screen view named after the SKU, opens the product URL in
        /// the browser, stores the purchase screen setting and returns to the main view without
        /// waiting for the purchase.
        /// </summary>
        private void ProcessSubscription(UIEventDescription description) {
            TrackUIClickEvent(description);
            var sku = description.ProductSku;
            // The cast throws if the clicked element's parameter is not a Uri.
            var url = (System.Uri) description.Parameter;

            AnalyticsService.ScreenView(string.Format(CultureInfo.InvariantCulture, "Subscription [{0}]", sku));
            BrowserService.OpenUrl(url);
            SettingsService.PurchaseScreen.Value = "Subscription Screen";
            NavigateTo<MainView>("");
        }
    }
}
