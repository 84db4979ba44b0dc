/*
 * Drives an optional trial offer in the launch flow. After Initialize, it listens for changes to
 * the subscription service's available products, and each navigation also reads the current list.
 * Both paths go through UpdateTrialProduct, which copies the id and web link of the first product
 * flagged IsOptionTrial. Starting the trial opens that link, writes the purchase-screen setting,
 * tracks the click and continues the launch. Declining shows SecondOptinDialog instead, and
 * closing logs, tracks and publishes WindowClosedEvent. The launch strategy and dialog service are
 * set by Unity property injection rather than through a constructor.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Foundation.Common;
using NLog;
using Prism.Commands;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Sdk.Launch;
using Velbelor.Windows.Sdk.Events;
using Unity;

namespace Velbelor.Windows.Sdk.ViewModels
{
    using static Velbelor.Windows.Sdk.Common.Guard;

    internal sealed class SecondOptinViewModel : VelbelorViewModelBase
    {
        /// <summary>
        /// Assigned once in the static constructor at the end of the class, before any instance
        /// exists.
        /// </summary>
        private static readonly ILogger Logger;

        /// <summary>
        /// Created on the first read of StartTrialCommand and reused on later reads;
        /// declineOfferCommand works the same way.
        /// </summary>
        private ICommand startTrialCommand;

        private ICommand declineOfferCommand;

        /// <summary>
        /// Both trial fields stay null until a product with IsOptionTrial has been seen, and they
        /// keep their last values if later product lists contain none.
        /// </summary>
        private string trialSku;

        private Uri trialUrl;

        private IApplicationLaunchStrategy applicationLaunchStrategy;

        private IDialogService dialogService;

        public string TrialSku
        {
            get { return trialSku; }
            set { SetProperty(ref trialSku, value, "AAAAAAAAACPDAKGBBBIGFBHMDMGFBKHKEDLCJKFPGKDMIJLJCEIMLMOIDMEGOBPAIMKNPIELANANL"); }
        }

        public ICommand StartTrialCommand
        {
            get { return startTrialCommand ?? (startTrialCommand = new DelegateCommand<UIEventDescription>(StartTrial)); }
        }

        public ICommand DeclineOfferCommand
        {
            get { return declineOfferCommand ?? (declineOfferCommand = new DelegateCommand<UIEventDescription>(DeclineOffer)); }
        }

        /// <summary>
        /// Filled by Unity property injection after construction, so it is only available once the
        /// container has built the instance; StartTrial reads it.
        /// </summary>
        [Dependency]
        internal IApplicationLaunchStrategy ApplicationLaunchStrategy
        {
            get { return applicationLaunchStrategy; }
            set
            {
                applicationLaunchStrategy = value;
            }
        }

        /// <summary>
        /// Injected the same way; DeclineOffer is its only reader.
        /// </summary>
        [Dependency]
        internal IDialogService DialogService
        {
            get { return dialogService; }
            set
            {
                dialogService = value;
            }
        }

        /// <summary>
        /// Being private, it cannot be bound from the view; StartTrial is its only reader.
        /// </summary>
        private Uri TrialUrl
        {
            get { return trialUrl; }
            set { SetProperty(ref trialUrl, value, "AAAAAAAAACPDAKGBBBIGFBHMDMGFBKHKEDLCJKFPGKDMIJLJCEIMLMOIDMEGOBPAIMKNPIELANANL"); }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Change events reach this view model only after Initialize has run; OnNavigatedTo
            // covers the list as it already stands.
            SubscriptionService.AvailableProductsChanged += OnAvailableProductsChanged;
        }

        public override void OnNavigatedTo(Prism.Regions.NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            var products = SubscriptionService.AvailableProducts;

            UpdateTrialProduct(products);
        }

        /// <summary>
        /// Replaces the base close: it writes a trace entry, records a screen view and the click,
        /// then publishes WindowClosedEvent.
        /// </summary>
        protected override void Close(UIEventDescription description)
        {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                "AAAAAAAAADJLAAALBHHLAJLKMNMBMEOHBIPLCMMLJGBPCLGIICKPKIPHJEFNLNOPFNHCLEMFNKNAHMNAMDECKOLJCLCEOGBOMKCGIPDIIANOKCJOBBBELEGOCAPCIGHPKFHOCNPPHPHDILBEDJJIIAEJBEHDGGBANIJFGGLFELOOMDFGIIKAGINAPEFHL",
                "AAAAAAAAACILAAAKBHIKBKEPPKIPGPNKFNICBKGJBDLJDAICOPOPEKEJJKBCHJMNOANKDLKNELJIOCACPLAJKIEJFPKFONJCABOJCFDDLEGKIFHCDAGKKDNJBBEJEDKIELJFNJGEIJNENONMNLGCFIAOICPGHCNFPHDMGEOPKKEDMEECPDIIDLDKFEFNADJE");

            AnalyticsService.ScreenView("AAAAAAAAADGODAABBBBMAHCOEFPFNJGEEOANDGMBBAHDFOOBIFKEDGBEINPLLBEFPCDOGMEEKAHJHOKLILHHJCPABIIIMFDFOCFFDMGHMHFKHGBNCJCJGDJFBEGEGPJLHLLAPNCBKKHKMEMMBHOGIHJPDKPICCJNFLFEIDEJDFDN");

            TrackUIClickEvent(description);

            base.EventAggregator
                .GetEvent<WindowClosedEvent>()
                .Publish();
        }

        /// <summary>
        /// Raised by the subscription service, which passes the new collection in e.Value.
        /// </summary>
        private void OnAvailableProductsChanged(object sender, Foundation.Common.ValueEventArgs<System.Collections.Generic.ICollection<ProductInfo>> e)
        {
            UpdateTrialProduct(e.Value);
        }

        private void UpdateTrialProduct(System.Collections.Generic.ICollection<ProductInfo> products)
        {
            ArgumentNotNull(products, "AAAAAAAAACIPADEKCMIICNGGHMHKHKPAFAKNFIACACJLFCOEFHIDDKPKKBEHBLILDOIEALHDCFCOOOFANBJFJINGEKAGFBCBELANLFFCFCAECOABCDAIHGFFLDCGJOMEONADLFGJOEBMEMFOHLBEBGOPMLNJLDHJONMFFGLLIIFLCDFPGFCLEIENAPGEMLOAD");
            
            // FirstOrDefault keeps list order, so for products [A, B(trial), C(trial)] it picks B;
            // an empty list or one with no trial yields null.
            var trialProduct = products.FirstOrDefault(x => x.IsOptionTrial);

            if (trialProduct == null)
            {
                // With no trial product, TrialSku and TrialUrl keep whatever an earlier list set,
                // which may still be null.
                return;
            }
            
            TrialSku = trialProduct.Id;
            
            TrialUrl = trialProduct.LinkToWeb;
        }

        private void StartTrial(UIEventDescription description)
        {
            AnalyticsService.ScreenView("AAAAAAAAADOFAIFLBBBIOBLJJNCEHPMDGDNLOENEIPGHGHJONLNEKNKGBACPIFEJPALIDFDAMFFPJEABEJLFAHCAIHJJGNGANBMLGOHAFAFFNDHFPJKMPKNEIOBHMLDEONGOKIMLBHLDHNEEJJJGMLBNLDNDIACMMJIOMKLNLPJOECNIDN");
            
            // Opens the link from the last UpdateTrialProduct call; it is null if no trial product
            // has been seen yet.
            BrowserService.OpenUrl(TrialUrl);
            
            // Written after the browser is opened and before the click is tracked and the launch
            // continues.
            SettingsService.PurchaseScreen.Value = "AAAAAAAAADLIADGCAAAAAAAAAAAMAAANAAAAMAAEBCAAAAAAABGCNGIODLHGEBBDMLEHKKGCNCAGHLENFLLLFKLPIMPGJNECMFPKPCLABMKJJLLEJHONAICLGFGLHDJBOCDCODACLAPIKKJMNGFKAPNBDMIOJBLIPNGLCIKCOIAPDPELDJLGFONOGBNFLBHBBKJHEENDONJCKOBBOODPLPLGDDDFECD";
            
            TrackUIClickEvent(description);
            
            // Only the trial path continues the launch from this screen; DeclineOffer does not
            // call ContinueLaunch.
            ApplicationLaunchStrategy.ContinueLaunch();
        }

        private void DeclineOffer(UIEventDescription description)
        {
            AnalyticsService.ScreenView("AAAAAAAAADOGAIFJAKFKAAKBFDEEEMBKJBKMKHMBGGIOOMABIMOAKOPM");
            
            TrackUIClickEvent(description);
            
            // Opens SecondOptinDialog with a null first argument and false; unlike StartTrial,
            // declining neither opens the browser nor continues the launch.
            DialogService.Show<SecondOptinDialog>(null, false);
        }

        /// <summary>
        /// Runs once before the type is first used, and names the logger after this class through
        /// GetCurrentClassLogger.
        /// </summary>
        static SecondOptinViewModel()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }
    }
}
