/*
 * Backs the About screen: it shows the product version, opens the terms and privacy pages in the
 * browser, and records analytics and tracking events. Navigation hands a "notes" value in through
 * OnNavigatedTo, which stores it in the inherited Notes and reports a view event. OnNavigatedFrom
 * puts the same value back into the parameters for the next view. ProductInstance and
 * SupportService are filled in by Unity property injection, alongside the services inherited from
 * the base class.
 */
using Foundation.Annotations;
using System;
using System.Globalization;
using System.Windows.Input;
using Velbelor.Windows.Interface.Events;
using Velbelor.Windows.Infrastructure.Events;
using Foundation.Vpn.Sdk;
using Prism.Commands;
using Prism.Regions;
using Velbelor.Windows.Interface.Tracking;

namespace Velbelor.Windows.Interface.ViewModels {
    internal sealed class AboutViewModel : VelbelorViewModelBase {
        private const int DebugBuild = 99;
        /// <summary>
        /// Each read builds a new command, unlike the cached commands in the base class; the
        /// command parameter is the UI event description passed on to click tracking.
        /// </summary>
        public ICommand ShowTermsOfServiceCommand
        {
            get { return new DelegateCommand<UIEventDescription>(ShowTermsOfService); }
        }

        public ICommand ShowPrivacyPolicyCommand
        {
            get { return new DelegateCommand<UIEventDescription>(ShowPrivacyPolicy); }
        }

        public string Version {
            get {
                // A normal build returns the plain version string; when the build number equals
                // DebugBuild, the release value is appended after a dot, formatted with the
                // invariant culture.
                if (ProductInstance.Version.Build != DebugBuild) {
                    return ProductInstance.Version.ToString();
                }

                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                    ProductInstance.Version, ProductInstance.Release);
            }
        }

        [Unity.Dependency]
        internal IProductInstance ProductInstance { get; set; }

        [Unity.Dependency]
        internal Services.Support.ISupportService SupportService { get; set; }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Check.NotNull(navigationContext, "navigationContext");

            base.OnNavigatedTo(navigationContext);
            Notes = (string) navigationContext.Parameters["notes"];

            TrackUIViewEvent("About", Notes);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            Check.NotNull(navigationContext, "navigationContext");
            base.OnNavigatedFrom(navigationContext);
            navigationContext.Parameters.Add("notes", Notes);
        }

        private void ShowTermsOfService(UIEventDescription description) {
            // Records a screen view under a fixed label, then opens the page, then logs the click
            // if a description was supplied.
            AnalyticsService.ScreenView("Menu [About][Terms Of Service]");
            BrowserService.OpenUrl(new Uri("https://www.vpn-provider.example/terms"));
            TrackUIClickEvent(description);
        }

        private void ShowPrivacyPolicy(UIEventDescription description) {
            AnalyticsService.ScreenView("Menu [About][Privacy Policy]");
            BrowserService.OpenUrl(new Uri("https://www.vpn-provider.example/privacy-policy"));
            TrackUIClickEvent(description);
        }
    }
}
