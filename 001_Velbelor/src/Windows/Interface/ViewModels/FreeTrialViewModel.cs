namespace Velbelor.Windows.Interface.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using Foundation.Common;
    using Prism.Commands;
    using Velbelor.Windows.Interface.Tracking;
    using Velbelor.Windows.Services.Subscription;

    /// <summary>
    /// Free trial window view model.
    /// Inherits <see cref="VelbelorViewModelBase"/> properties.
    /// </summary>
    internal sealed class FreeTrialViewModel : VelbelorViewModelBase
    {
        #region Declarations

        private ICommand _showTermsOfServiceCommand;
        private ICommand _showPrivacyPolicyCommand;
        private ICommand _startTrialCommand;

        private string _trialSku;
        private Uri _trialUrl;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when close button is clicked.
        /// </summary>
        public event EventHandler ClickCloseButton;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the trial URL.
        /// </summary>
        /// <value>The trial URL.</value>
        private Uri TrialUrl
        {
            get => this._trialUrl;
            // SetProperty raises the change notification only when the value actually differs.
            set => this.SetProperty(ref this._trialUrl, value);
        }

        /// <summary>
        /// Gets or sets the trial sku.
        /// </summary>
        /// <value>The trial sku.</value>
        public string TrialSku
        {
            get => this._trialSku;
            set => this.SetProperty(ref this._trialSku, value);
        }

        /// <summary>
        /// Gets the show terms of service command.
        /// </summary>
        /// <value>The show terms of service command.</value>
        public ICommand ShowTermsOfServiceCommand =>
            this._showTermsOfServiceCommand ??
            (this._showTermsOfServiceCommand = new DelegateCommand(() =>
            {
                this.AnalyticsService.SendAnalytics("Show TOS");
                this.BrowserService.OpenUrl(new Uri("https://www.vpn-vendor.example/terms-of-service-du"));
            }));

        /// <summary>
        /// Gets the show privacy policy command.
        /// </summary>
        /// <value>The show privacy policy command.</value>
        public ICommand ShowPrivacyPolicyCommand =>
            this._showPrivacyPolicyCommand ??
            (this._showPrivacyPolicyCommand = new DelegateCommand(() =>
            {
                this.AnalyticsService.SendAnalytics("Show Privacy Policy");
                this.BrowserService.OpenUrl(new Uri("https://www.vpn-vendor.example/privacy-policy-du"));
            }));

        /// <summary>
        /// Gets the start trial command.
        /// </summary>
        /// <value>The start trial command.</value>
        public ICommand StartTrialCommand =>
            this._startTrialCommand ??
            (this._startTrialCommand = new DelegateCommand<UIEventDescription>(x =>
            {
                // Order matters: the page opens and the purchase screen is recorded before the
                // close event, so both are done before the window goes away.
                this.AnalyticsService.SendAnalytics("Start Free Trial");
                this.BrowserService.OpenUrl(this.TrialUrl);
                // Records this window as the screen the purchase was started from.
                this.SettingsService.PurchaseScreen.Value = "FreeTrialWindow";
                this.TrackUIClickEvent(x);
                // Starting the trial closes the dialog directly and does not go through Close, so
                // no decline event is sent.
                this.RaiseClickCloseButton();
            }));

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Later product updates replace the trial offer; the initial list comes from
            // LoadProducts, called when the window loads.
            this.SubscriptionService.AvailableProductsChanged += this.SubscriptionService_AvailableProductsChanged;
        }

        /// <summary>
        /// With no subscribers this does nothing.
        /// </summary>
        private void RaiseClickCloseButton() => this.ClickCloseButton?.Invoke(this, EventArgs.Empty);

        internal void LoadProducts()
        {
            var products = this.SubscriptionService.AvailableProducts;
            this.SetAvailableSubscriptions(products);
        }

        private void SubscriptionService_AvailableProductsChanged(object sender,
            ValueEventArgs<ICollection<ProductInfo>> e)
        {
            var products = e.Value;
            this.SetAvailableSubscriptions(products);
        }

        private void SetAvailableSubscriptions(ICollection<ProductInfo> products)
        {
            // Only a null collection is rejected; an empty collection passes the guard.
            Guard.NotNull(products, nameof(products));
            // When several products are flagged as trials, the collection order decides which one
            // is offered.
            var freeTrialinfo = products.FirstOrDefault(x => x.IsOptionTrial);
            // Sku and URL are replaced together, so both always come from the same product.
            this.TrialSku = freeTrialinfo.Id;
            this.TrialUrl = freeTrialinfo.LinkToWeb;
        }

        /// <summary>
        /// Closes the window with analytic tracking.
        /// </summary>
        /// <param name="description">The user explicit close description.</param>
        protected override void Close(UIEventDescription description)
        {
            // Every close that goes through this override counts as declining the trial, whichever
            // control triggered it.
            this.AnalyticsService.SendAnalytics("Free Trail Decline");

            // Analytics is sent first, then the click is tracked, then the window closes.
            this.TrackUIClickEvent(description);
            this.RaiseClickCloseButton();
        }

        #endregion
    }
}
