/*
 * Code-behind for a WPF subscription view that binds to itself, holds a list of purchasable
 * products and turns a purchase click into tracking, a browser visit and a return to the main
 * control. FetchProducts asks the payment manager for its configuration, maps and sorts its
 * products into AvailableProducts, and on any exception substitutes a fixed four-item list built
 * once per type. PurchaseOnExecuted expects its command parameter to be a UI event description
 * whose own Parameter is a Uri.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Velbelor.Windows.Interface.Common;
using Foundation.Vpn.VelbeLor;
using Foundation.Vpn.VpnSdk;
using NLog;
using Helpers = Velbelor.Windows.Interface.Common.Helpers;

namespace Velbelor.Windows.Interface.Views
{
    public partial class SubscriptionControl
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Built once when the type initializes, so every control that falls back shares this same
        /// array.
        /// </summary>
        private static readonly ICollection<ProductModel> DefaultProducts = GetDefaultProducts();
        public static ICommand SubscriptionCommand = new RoutedCommand();
        public static DependencyProperty AvailableProductsProperty  = DependencyProperty.Register("AvailableProducts", typeof(ICollection<ProductModel>), typeof(SubscriptionControl));

        /// <summary>
        /// Instance field that the constructor points at the type-wide registration; the Notes
        /// accessors read through it, so Notes only works after construction.
        /// </summary>
        public DependencyProperty NotesProperty;

        private static readonly DependencyProperty RegisteredNotesProperty = DependencyProperty.Register("Notes", typeof(string), typeof(SubscriptionControl));

        public static ICommand OneMonthCommand = new RoutedCommand();
        public static ICommand SixMonthCommand = new RoutedCommand();
        public static ICommand OneYearCommand = new RoutedCommand();
        public static ICommand TryFreeCommand = new RoutedCommand();

        public SubscriptionControl()
        {
            // Registered once for the type and exposed through each instance.
            NotesProperty = RegisteredNotesProperty;
            
            this.InitializeComponent();
            // Makes XAML bindings resolve against this control's own AvailableProducts and Notes.
            this.DataContext = this;
        }

        public ICollection<ProductModel> AvailableProducts
        {
            // Returns null until FetchProducts or a binding has set a value, since the
            // registration supplies no default.
            get => (ICollection<ProductModel>) GetValue(AvailableProductsProperty);
            set => SetValue(AvailableProductsProperty, value);
        }

        public string Notes
        {
            get { return (string) GetValue(NotesProperty); }
            set { SetValue(NotesProperty, value); }
        }


        /// <summary>
        /// Both casts below throw if the command parameter or its inner Parameter has another type.
        /// </summary>
        private void PurchaseOnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var evt = (ReportingEvents.UiEventDescription) e.Parameter;
            GprHelpers.TrackUiClickEvent(evt);
            var sku = evt.ProductSku;
            var link = (Uri) evt.Parameter;
            // The SKU from the event is placed in the analytics text before the link is opened.
            Helpers.SendAnalyticsEvent($"AndroidDev Sending app event: {sku} - Pressed");
            Helpers.OpenUrl(link.ToString());
            // Set before the main control is shown, so that step sees the screen as "plans".
            GprHelpers.PurchaseScreen = "plans";
            ((RoutedCommand) MainWindow.ShowMainControlCommand).Execute(null, this);
        }


        /// <summary>
        /// Because this is async void, callers cannot await it; AvailableProducts changes only
        /// after the query completes.
        /// </summary>
        public async void FetchProducts()
        {
            try
            {
                // If the configuration returned is not a BnPaymentConfiguration, the cast throws
                // and the catch below supplies the fixed list.
                var payment = (BnPaymentConfiguration) await ServiceProvider.PaymentManager
                    .QueryPaymentConfiguration();

                // Ascending by Order, for example items with Order 3, 1, 2 come out as 1, 2, 3;
                // ToArray fixes the result before it is assigned.
                AvailableProducts = payment.Products.Select(x => new ProductModel(x)).OrderBy(x => x.Order).ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "FetchProducts");
                // Any failure, whether from the query, the cast or the mapping, leaves the user
                // with the shared fixed products rather than an empty list.
                AvailableProducts = DefaultProducts;
            }
        }



        /// <summary>
        /// Order runs 1 to 4, matching the sort FetchProducts applies, and only the last entry is
        /// marked as a trial.
        /// </summary>
        private static ICollection<ProductModel> GetDefaultProducts()
        {
            return new[]
            {
                new ProductModel
                {
                    Id = "subscription-1-1-monthly",
                    Description = "Unlimited Data for maximum security",
                    DurationName = "for 1 month",
                    IsOptionTrial = false,
                    IsUniqueOffer = false,
                    SavePercent = "",
                    Order = 1,
                    LinkToWeb = new Uri("https://www.vpnshop.example/plans?app_productid=subscription-1-1-monthly&product_filter=test")
                },
                new ProductModel
                {
                    Id = "subscription-1-6-monthly",
                    Description = "Unlimited Data for maximum security",
                    DurationName = "for 6 months",
                    IsOptionTrial = false,
                    IsUniqueOffer = false,
                    SavePercent = "Save 50%",
                    Order = 2,
                    LinkToWeb = new Uri("https://www.vpnshop.example/plans?app_productid=subscription-1-6-monthly&product_filter=test")
                },
                new ProductModel
                {
                    Id = "subscription-1-1-yearly",
                    Description = "Unlimited Data for maximum security",
                    DurationName = "for 1 year",
                    IsOptionTrial = false,
                    IsUniqueOffer = false,
                    SavePercent = "Save 58%",
                    Order = 3,
                    LinkToWeb = new Uri("https://www.vpnshop.example/plans?app_productid=subscription-1-1-yearly&product_filter=test")
                },
                new ProductModel
                {
                    Id = "freetrial",
                    Description = "Unlimited data for maximum security",
                    DurationName = "for 7 days ",
                    IsOptionTrial = true,
                    IsUniqueOffer = true,
                    SavePercent = "",
                    Order = 4,
                    LinkToWeb = new Uri("https://www.vpnshop.example/plans?app_productid=freetrial&product_filter=test")
                }
            };
        }
    }
}
