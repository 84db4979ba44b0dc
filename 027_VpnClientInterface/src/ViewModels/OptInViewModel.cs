/*
 * Backs the free-trial screen. It keeps the trial product's SKU and web link in step with the
 * subscription service and turns the screen's three actions into analytics and outcomes. Starting
 * the trial opens the link and hands over to the launch strategy. Declining opens a second offer
 * dialog with the screen's notes. Closing shuts the whole application down through
 * ShuttingDownEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Foundation.Annotations;
using Foundation.Common;
using NLog;
using Prism.Commands;
using Prism.Regions;
using Unity;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.Events;
using Velbelor.Windows.Infrastructure.Events;
using Velbelor.Windows.Interface.Extensions;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Services.Subscription;

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class OptInViewModel : VelbelorViewModelBase
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private string _trialSku;
        /// <summary>
        /// Stays null until a trial product is found; StartTrial opens it as it stands.
        /// </summary>
        private Uri _trialUrl;

        public string TrialSku
        {
            get { return _trialSku; }
            set { SetProperty(ref _trialSku, value); }
        }

        public ICommand StartTrialCommand => new DelegateCommand<UIEventDescription>(StartTrial);

        public ICommand DeclineOfferCommand => new DelegateCommand<UIEventDescription>(DeclineOffer);

        [Dependency]
        internal LaunchStrategy.IApplicationLaunchStrategy ApplicationLaunchStrategy { get; set; }

        [Dependency]
        internal IDialogService DialogService { get; set; }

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
            base.OnNavigatedTo(navigationContext);

            // Products are read on arrival and are also refreshed by the change handler that
            // Initialize subscribes.
            var products = SubscriptionService.AvailableProducts;
            UpdateAvailableProducts(products);

            Notes = (string)navigationContext.Parameters["notes"];
            TrackUIViewEvent("Trial Screen", Notes);
        }

        /// <summary>
        /// Closing this screen does more than close the view: it publishes the shutdown event,
        /// which ends the application.
        /// </summary>
        protected override void Close(UIEventDescription description)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: Going to shutdown application from optin view.", nameof(Close));

            AnalyticsService.ScreenView("FreeTrial [close]");
            TrackUIClickEvent(description);

            EventAggregator
                .GetEvent<ShuttingDownEvent>()
                .Publish();
        }

        private void SubscriptionServiceOnAvailableProductsChanged(object sender, ValueEventArgs<ICollection<ProductInfo>> e)
        {
            UpdateAvailableProducts(e.Value);
        }

        private void UpdateAvailableProducts(ICollection<ProductInfo> products)
        {
            Check.NotNull(products, nameof(products));

            // Uses the same selection as the onboarding view: the first trial-flagged product, or
            // the old values when there is none.
            var trialProduct = products.FirstOrDefault(x => x.IsOptionTrial);
            if (trialProduct == null)
            {
                return;
            }

            TrialSku = trialProduct.Id;
            TrialUrl = trialProduct.LinkToWeb;
        }

        private void StartTrial(UIEventDescription description)
        {
            AnalyticsService.ScreenView("FreeTrial [start]");

            BrowserService.OpenUrl(TrialUrl);
            // Records this screen as the one the purchase started from, before the launch strategy
            // moves on.
            SettingsService.PurchaseScreen.Value = "Trial Screen";

            TrackUIClickEvent(description);
            ApplicationLaunchStrategy.Execute();
        }

        private void DeclineOffer(UIEventDescription description)
        {
            AnalyticsService.ScreenView("FreeTrial [basic]");
            TrackUIClickEvent(description);

            // Passes along the notes received on navigation.
            DialogService.Show<SecondOptinDialog>(Notes);
        }
    }
}
