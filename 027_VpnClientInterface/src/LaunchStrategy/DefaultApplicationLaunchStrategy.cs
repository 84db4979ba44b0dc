/*
 * A launch strategy with no successor that only navigates MainRegion to MainView, so other
 * strategies can end their chain with it.
 */
using Foundation.Annotations;
using Velbelor.Windows.Infrastructure.Navigation;

namespace Velbelor.Windows.Interface.LaunchStrategy
{
    internal sealed class DefaultApplicationLaunchStrategy : IApplicationLaunchStrategy
    {
        public DefaultApplicationLaunchStrategy([NotNull] INavigationService navigationService)
        {
            NavigationService = Check.NotNull(navigationService, nameof(navigationService));
        }

        private INavigationService NavigationService { get; }

        public void Execute()
        {
            NavigationService.Navigate("MainRegion", "MainView");
        }
    }
}
