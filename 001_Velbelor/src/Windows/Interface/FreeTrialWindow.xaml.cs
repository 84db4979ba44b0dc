/*
 * Shows the free trial offer window and records that it was shown. On load it queries the payment
 * configuration and takes the trial product's web link and id. It closes at once if there is no
 * trial product, and falls back to a fixed link and an empty SKU if the query throws. It then
 * stores the shown flag and the current UTC time, which the static getters read back. The close
 * and start-trial commands send analytics, track the click and close the window; start-trial first
 * opens the chosen link.
 */
namespace Velbelor.Windows.Interface {
    /// <summary>The free trial window.</summary>
    public partial class FreeTrialWindow {
        #region Static Fields

        private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>The data storage.</summary>
        private static readonly Foundation.Common.Data.IDataStorage Storage = Foundation.Vpn.VelbeLor.Utility.GetDataStorage();

        #endregion

        #region Static Methods

        /// <summary>Gets the free trial last shown date.</summary>
        /// <returns>The free trial last shown date.</returns>
        public static System.DateTime GetFreeTrialLastShownDate() {
            // Falls back to the current UTC time when nothing is stored, so before the window has
            // ever loaded the date reads as now.
            return Storage.Read(nameof(GetFreeTrialLastShownDate), System.DateTime.UtcNow);
        }

        /// <summary>Was trial window shown.</summary>
        /// <returns>A bool value.</returns>
        public static bool WasTrialWindowShown() {
            // Keyed by the method name, matching the key the Loaded handler writes.
            return Storage.Read(nameof(WasTrialWindowShown), false);
        }

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="FreeTrialWindow"/> class. Constructor of <see cref="FreeTrialWindow"/> class.</summary>
        /// <param name="notes">The notes.</param>
        public FreeTrialWindow(string notes) {
            this.InitializeComponent();
            // Sets the window as its own binding source, so the Notes and TrialSku dependency
            // properties can be bound.
            this.DataContext = this;
            this.Notes = notes;
            this.Loaded += async (sender, e) => {
                try {
                    var paymentConfiguration = await Foundation.Vpn.VpnSdk.ServiceProvider.PaymentManager.QueryPaymentConfiguration();
                    // The cast assumes the configuration is a BnPaymentConfiguration; any other
                    // type throws InvalidCastException and lands in the catch fallback.
                    var trialProduct = ((Foundation.Vpn.VelbeLor.BnPaymentConfiguration)paymentConfiguration).TrialProduct;
                    if (trialProduct == null) {
                        // With no trial product the window closes and the storage writes below are
                        // skipped, so it is not recorded as shown.
                        this.Close();
                        return;
                    } else {
                        this.priceLink = trialProduct.LinkToWeb;
                        this.TrialSku = trialProduct.Id;
                    }
                } catch (System.Exception ex) {
                    Logger.Error(ex, "Get purchase config");
                    // A failed query still leaves start-trial usable through the fixed fallback
                    // link.
                    this.priceLink = TrialPurchaseUrl;
                    this.TrialSku = string.Empty;
                }
                // Runs after both the success and the failure path, so a shown window is recorded
                // even when the query fails.
                Storage.Write(nameof(WasTrialWindowShown), true);
                Storage.Write(nameof(GetFreeTrialLastShownDate), System.DateTime.UtcNow);
                Common.GprHelpers.TrackUiViewEvent("Free trial", this.Notes);
            };
        }

        #endregion

        #region Public Fields

        public static readonly System.Windows.Input.ICommand CloseCommand = new System.Windows.Input.RoutedCommand();

        public static readonly System.Windows.DependencyProperty NotesProperty = System.Windows.DependencyProperty.Register(nameof(Notes), typeof(string), typeof(FreeTrialWindow));

        public static readonly System.Windows.Input.ICommand StartTrialCommand = new System.Windows.Input.RoutedCommand();

        public static readonly System.Windows.DependencyProperty TrialSkuProperty = System.Windows.DependencyProperty.Register(nameof(TrialSku), typeof(string), typeof(FreeTrialWindow));

        #endregion

        #region Properties

        public string Notes {
            get { return (string)this.GetValue(FreeTrialWindow.NotesProperty); }
            set { this.SetValue(FreeTrialWindow.NotesProperty, value); }
        }

        public string TrialSku {
            get { return (string)this.GetValue(FreeTrialWindow.TrialSkuProperty); }
            set { this.SetValue(FreeTrialWindow.TrialSkuProperty, value); }
        }

        #endregion

        #region Methods

        private void CloseExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            Common.Helpers.SendAnalyticsEvent("FreeTrialWindowClose");
            // The command parameter must be a UiEventDescription, or the cast throws.
            Common.GprHelpers.TrackUiClickEvent((Velbelor.Windows.Interface.ReportingEvents.UiEventDescription)e.Parameter);
            this.Close();
        }

        private void StartTrialExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            Common.Helpers.SendAnalyticsEvent("FreeTrialWindowStartTrial");
            // Opens the link chosen at load, either the trial product's web link or the fallback.
            Common.Helpers.OpenUrl(this.priceLink.ToString());
            Common.GprHelpers.PurchaseScreen = "Free trial";
            Common.GprHelpers.TrackUiClickEvent((Velbelor.Windows.Interface.ReportingEvents.UiEventDescription)e.Parameter);
            this.Close();
        }

        #endregion

        #region Static Fields

        /// <summary>
        /// Used as the purchase link when the payment configuration query throws.
        /// </summary>
        private static readonly System.Uri TrialPurchaseUrl = new System.Uri("https://www.youtube.com/watch?v=UQ7WCvqvHqU");

        #endregion

        #region Fields

        private System.Uri priceLink;

        #endregion

        #region Methods

        /// <summary>Abort title bar mouse left button down.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The mouse button event args.</param>
        private void AbortTitleBarMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Lets the user move the window by dragging its title area while the left button is
            // down.
            this.DragMove();
        }

        private void AbortUpSellLearnMoreMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            Common.Helpers.OpenUrl("https://help.velbelorapp.com/hc/en-us/articles/207032083");
        }

        private void TermsLinkMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            Common.Helpers.OpenUrl("https://www.velbelorapp.com/terms-of-service.html");
        }

        #endregion
    }
}
