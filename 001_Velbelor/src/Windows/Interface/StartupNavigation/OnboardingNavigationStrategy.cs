/*
 * Startup navigation step that shows onboarding once. When the settings flag says onboarding has
 * not been shown, it sets the flag and navigates the content region to the onboarding view.
 * Otherwise it hands control to the next strategy it wraps. Strategies are chained through their
 * constructors, so each wrapped strategy runs only when the outer ones decline.
 */
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Runtime;
using Velbelor.Windows.Services.ApplicationSettings;

namespace Velbelor.Windows.Interface.StartupNavigation
{
    internal sealed class OnboardingNavigationStrategy : IStartupNavigationStrategy
    {
        private readonly IStartupNavigationStrategy nextStrategy;
        private readonly INavigationService navigationService;
        private readonly IApplicationSettingsService applicationSettingsService;

        public OnboardingNavigationStrategy(IStartupNavigationStrategy nextStrategy, INavigationService navigationService, IApplicationSettingsService applicationSettingsService)
        {
            this.nextStrategy = nextStrategy.ValidateNotNull(ProtectedStrings.Get(11374));
            this.navigationService = navigationService.ValidateNotNull("navigationService");
            this.applicationSettingsService = applicationSettingsService.ValidateNotNull(ProtectedStrings.Get(11402));
        }

        private IStartupNavigationStrategy NextStrategy => nextStrategy;

        private INavigationService NavigationService => navigationService;

        private IApplicationSettingsService ApplicationSettingsService => applicationSettingsService;

        public void Execute()
        {
            // Only a value equal to false shows onboarding, and every other value falls through to
            // the next strategy.
            if (ApplicationSettingsService.OnboardingShown.Value == false)
            {
                // The flag is set before navigating, so onboarding is marked as shown even if the
                // navigation call fails.
                ApplicationSettingsService.OnboardingShown.Value = true;
                NavigationService.Navigate("ContentRegion", ProtectedStrings.Get(11458), null);
            }
            else
            {
                NextStrategy.Execute();
            }
        }
    }
}
