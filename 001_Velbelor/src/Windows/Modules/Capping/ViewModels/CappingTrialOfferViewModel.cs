/*
 * Presents a trial offer and handles whether the user accepts or declines it. Initialize
 * subscribes to SubscriptionService.AvailableProductsChanged. That event and OnNavigatedTo both
 * pass the current product collection to UpdateTrialProduct, which keeps the first product flagged
 * IsOptionTrial as TrialSku and TrialUrl. StartTrial opens TrialUrl in the browser, records
 * "CappingPopup" as the purchase screen, tracks the click, navigates to MainView and dismisses the
 * dialog. DeclineOffer does the same without the browser or the setting. Close hands the
 * description straight to the inherited DAJNGJHJKKKLNHOOJABEGJANPABEHAFODJGP.
 */
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.Subscription;
using Foundation.Common;
using Prism.Commands;
using Prism.Regions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Velbelor.Windows.Modules.Capping.ViewModels
{
    internal sealed class CappingTrialOfferViewModel : CPBPBCIDPFHKHMMEIDDGGDMBPMHPHIBHCKJM
    {
        private ICommand _startTrialCommand;

        private ICommand _declineOfferCommand;

        private string _trialSku;

        private System.Uri _trialUrl;

        public ICommand StartTrialCommand
        {
            get
            {
                // Created on first read and then cached, so bindings reuse one command instance.
                return _startTrialCommand ?? (_startTrialCommand = new DelegateCommand<UIEventDescription>(StartTrial));
            }
        }

        public ICommand DeclineOfferCommand
        {
            get
            {
                return _declineOfferCommand ?? (_declineOfferCommand = new DelegateCommand<UIEventDescription>(DeclineOffer));
            }
        }

        public string TrialSku
        {
            get
            {
                return _trialSku;
            }
            set
            {
                SetProperty(ref _trialSku, value, "TrialSku");
            }
        }

        /// <summary>
        /// This property is private, yet it still raises change notification through SetProperty;
        /// only StartTrial reads it.
        /// </summary>
        private System.Uri TrialUrl
        {
            get
            {
                return _trialUrl;
            }
            set
            {
                SetProperty(ref _trialUrl, value, "TrialUrl");
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Because of this subscription, later changes to the product list refresh TrialSku and
            // TrialUrl after navigation has set them.
            SubscriptionService.AvailableProductsChanged += OnAvailableProductsChanged;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            var availableProducts = SubscriptionService.AvailableProducts;
            UpdateTrialProduct(availableProducts);
        }

        protected override void Close(UIEventDescription description)
        {
            DAJNGJHJKKKLNHOOJABEGJANPABEHAFODJGP(description);
        }

        private void OnAvailableProductsChanged(object sender, ValueEventArgs<ICollection<ProductInfo>> e)
        {
            UpdateTrialProduct(e.Value);
        }

        private void UpdateTrialProduct(ICollection<ProductInfo> products)
        {
            PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(products, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(7590));
            // Only the first trial product is used. With no match or an empty collection, both
            // TrialSku and TrialUrl become null, and StartTrial then passes null to OpenUrl.
            var productInfo = products.FirstOrDefault((ProductInfo x) => x.IsOptionTrial);
            TrialSku = productInfo?.Id;
            TrialUrl = productInfo?.LinkToWeb;
        }

        private void StartTrial(UIEventDescription description)
        {
            AnalyticsService.ScreenView(".NETCapping.NavigationEvents");
            BrowserService.OpenUrl(TrialUrl);
            SettingsService.PurchaseScreen.Value = "CappingPopup";
            TrackUIClickEvent(description);
            this.NavigateTo<MainView>("");
            DialogService.DismissDialog();
        }

        private void DeclineOffer(UIEventDescription description)
        {
            // The two handlers differ in the screen-view name they log: UserDeclined here,
            // NavigationEvents in StartTrial.
            AnalyticsService.ScreenView(".NETCapping.UserDeclined");
            TrackUIClickEvent(description);
            this.NavigateTo<MainView>("");
            DialogService.DismissDialog();
        }

        public CappingTrialOfferViewModel()
        {
        }
    }
}
