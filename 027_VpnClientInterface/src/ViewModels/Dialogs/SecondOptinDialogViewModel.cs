/*
 * A dialog view model that offers a trial. It picks the first product flagged as the trial option
 * and keeps that product's SKU and web link current as the product list changes. Either button
 * tracks the click, navigates to MainView and dismisses the dialog. Starting the trial also opens
 * the link in a browser and records the purchase screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.Subscription;
using Prism.Commands;
using Prism.Regions;
using System.Windows.Input;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
    internal sealed class SecondOptinDialogViewModel : DialogViewModel
    {
        public ICommand StartTrialCommand => new DelegateCommand<UIEventDescription>(StartTrial);

        public ICommand DeclineOfferCommand => new DelegateCommand<UIEventDescription>(DeclineOffer);

        private string _trialSku;

        public string TrialSku
        {
            get => _trialSku;
            set => SetProperty(ref _trialSku, value);
        }

        private Uri _trialUrl;

        private Uri TrialUrl
        {
            get => _trialUrl;
            set => SetProperty(ref _trialUrl, value);
        }

        public override void Initialize()
        {
            base.Initialize();

            // Keeps TrialSku and TrialUrl in step with any product list changes raised after this
            // point.
            SubscriptionService.AvailableProductsChanged += SubscriptionServiceOnAvailableProductsChanged;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            var availableProducts = SubscriptionService.AvailableProducts;
            UpdateAvailableProducts(availableProducts);

            // This is a direct cast, so a notes value that is not a string throws
            // InvalidCastException.
            Notes = (string) navigationContext.Parameters["notes"];

            TrackUIViewEvent("Second Optin", Notes);
        }

        protected override void Close(UIEventDescription description)
        {
            DismissDialog(description);
        }

        private void SubscriptionServiceOnAvailableProductsChanged(
            object sender, ValueEventArgs<ICollection<ProductInfo>> e)
        {
            UpdateAvailableProducts(e.Value);
        }

        private void UpdateAvailableProducts([NotNull] ICollection<ProductInfo> products)
        {
            Check.NotNull(products, nameof(products));

            // With no trial product, both fields become null, and StartTrial then passes a null
            // URL to the browser service.
            var trialProduct = products.FirstOrDefault(x => x.IsOptionTrial);
            TrialSku = trialProduct?.Id;
            TrialUrl = trialProduct?.LinkToWeb;
        }

        private void StartTrial(UIEventDescription description)
        {
            AnalyticsService.ScreenView("SecondOptin [start trial]");
            BrowserService.OpenUrl(TrialUrl);
            // Records which screen led to the purchase before the dialog is left.
            SettingsService.PurchaseScreen.Value = "SecondOptin Screen";

            TrackUIClickEvent(description);
            this.NavigateTo<MainView>();
            DialogService.DismissDialog();
        }

        private void DeclineOffer(UIEventDescription description)
        {
            AnalyticsService.ScreenView("SecondOptin [decline]");

            TrackUIClickEvent(description);
            this.NavigateTo<MainView>();
            DialogService.DismissDialog();
        }
    }
}
