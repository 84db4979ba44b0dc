/*
 * Backs the privacy policy update popup. It shows the policy's effective date, marks the popup as
 * shown each time it is navigated to, and offers links to the policy and a blog post plus a "Got
 * it" action. The date is fetched once, in the background, from the constructor. The commands only
 * track the click, log a screen view, and then either open a fixed link or run the launch
 * strategy.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Foundation.Annotations;
using Prism.Commands;
using Prism.Regions;
using Velbelor.Windows.Interface.LaunchStrategy;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class PrivacyPolicyUpdateViewModel : VelbelorViewModelBase
    {
        /// <summary>
        /// These are fixed targets that the two link commands open through the browser service.
        /// </summary>
        private static readonly Uri PrivacyPolicyUri = new Uri("https://www.vpn-provider.example/privacy/");
        private static readonly Uri BlogUri = new Uri("https://blog.vpn-provider.example/updated-privacy-policy-2019");

        public PrivacyPolicyUpdateViewModel(
            IApplicationLaunchStrategy applicationLaunchStrategy,
            IPrivacyPolicyUpdateService privacyPolicyUpdateService)
        {
            ApplicationLaunchStrategy = Check.NotNull(applicationLaunchStrategy, nameof(applicationLaunchStrategy));
            PrivacyPolicyUpdateService = Check.NotNull(privacyPolicyUpdateService, nameof(privacyPolicyUpdateService));
            // Fire-and-forget: EffectiveDate stays default until the query completes, then raises a
            // change notification; the service logs a query failure and answers the default date.
            Task.Run(InvalidateEffectiveDate);
        }

        private DateTimeOffset _effectiveDate;

        public DateTimeOffset EffectiveDate
        {
            get => _effectiveDate;
            private set => SetProperty(ref _effectiveDate, value);
        }

        public ICommand GotItCommand => new DelegateCommand<UIEventDescription>(HandleGotIt);

        public ICommand PrivacyPolicyCommand => new DelegateCommand<UIEventDescription>(HandlePrivacyPolicy);

        public ICommand BlogCommand => new DelegateCommand<UIEventDescription>(HandleBlog);

        private IApplicationLaunchStrategy ApplicationLaunchStrategy { get; }

        private IPrivacyPolicyUpdateService PrivacyPolicyUpdateService { get; }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Check.NotNull(navigationContext, nameof(navigationContext));
            base.OnNavigatedTo(navigationContext);

            Notes = (string)navigationContext.Parameters["notes"];
            TrackUIViewEvent("Privacy Policy Update Popup", Notes);

            // The popup is marked on every arrival, not on Got it, so leaving without pressing a
            // button still counts as shown.
            PrivacyPolicyUpdateService.SetPrivacyPolicyPopupShown();
        }

        private async Task InvalidateEffectiveDate()
        {
            // Only EffectiveDate is taken from the query result, and its setter raises the change
            // notification for the bound date.
            EffectiveDate = (await PrivacyPolicyUpdateService.QueryPrivacyPolicyUpdateInfo()).EffectiveDate;
        }

        private void HandleGotIt(UIEventDescription description)
        {
            TrackUIClickEvent(description);

            AnalyticsService.ScreenView("Privacy Policy Update Popup [Got it]");
            
            // Got it leaves the next step to the launch strategy; this view does not navigate by
            // itself.
            ApplicationLaunchStrategy.Execute();
        }

        private void HandlePrivacyPolicy(UIEventDescription description)
        {
            TrackUIClickEvent(description);
            AnalyticsService.ScreenView("Privacy Policy Update Popup [privacy policy]");
            
            // The link buttons keep the popup open; only Got it moves on.
            BrowserService.OpenUrl(PrivacyPolicyUri);
        }

        private void HandleBlog(UIEventDescription description)
        {
            TrackUIClickEvent(description);
            AnalyticsService.ScreenView("Privacy Policy Update Popup [blog]");

            BrowserService.OpenUrl(BlogUri);
        }
    }
}
