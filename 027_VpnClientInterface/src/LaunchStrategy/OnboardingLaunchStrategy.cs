/*
 * A launch step that shows the onboarding view when a settings flag says it has not yet been
 * shown, and otherwise hands control to the next strategy. The flag lives in the settings service,
 * so the decision depends on that stored value and not on this instance.
 */
using Foundation.Annotations;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Services.ApplicationSettings;

namespace Velbelor.Windows.Interface.LaunchStrategy
{
    internal sealed class OnboardingLaunchStrategy : IApplicationLaunchStrategy
    {
        public OnboardingLaunchStrategy(
            [NotNull] IApplicationLaunchStrategy nextStrategy,
            [NotNull] INavigationService navigationService,
            [NotNull] IApplicationSettingsService applicationSettingsService)
        {
            NextStrategy = Check.NotNull(nextStrategy, nameof(nextStrategy));
            NavigationService = Check.NotNull(navigationService, nameof(navigationService));
            ApplicationSettingsService = Check.NotNull(applicationSettingsService, nameof(applicationSettingsService));
        }

        private IApplicationLaunchStrategy NextStrategy { get; }

        private INavigationService NavigationService { get; }

        private IApplicationSettingsService ApplicationSettingsService { get; }

        public void Execute()
        {
            if (!ApplicationSettingsService.OnboardingShown.Value)
            {
                // The flag is set before navigating, so onboarding is offered only once even if
                // the view is never finished. On this path the next strategy does not run.
                ApplicationSettingsService.OnboardingShown.Value = true;

                NavigationService.Navigate("MainRegion", "OnboardingView");
            }
            else
            {
                NextStrategy.Execute();
            }
        }
    }
}
