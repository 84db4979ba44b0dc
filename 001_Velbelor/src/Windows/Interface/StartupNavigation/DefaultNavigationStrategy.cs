/*
 * The last startup navigation step. It holds no next strategy and always sends the content region
 * to a view whose name comes from a protected string lookup. It passes null as the navigation
 * parameters.
 */
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Runtime;

namespace Velbelor.Windows.Interface.StartupNavigation
{
    internal sealed class DefaultNavigationStrategy : IStartupNavigationStrategy
    {
        private readonly INavigationService navigationService;

        public DefaultNavigationStrategy(INavigationService navigationService)
        {
            this.navigationService = navigationService.ValidateNotNull("navigationService");
        }

        private INavigationService NavigationService => navigationService;

        public void Execute()
        {
            NavigationService.Navigate("ContentRegion", ProtectedStrings.Get(11354), null);
        }
    }
}
