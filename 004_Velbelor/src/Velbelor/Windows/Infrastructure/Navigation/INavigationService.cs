/*
 * Contract for navigating a named region to a target with optional Prism parameters, asking
 * whether a region can navigate, going back, and raising NavigationFailed.
 */
using Foundation.Common;
using Prism.Regions;

namespace Velbelor.Windows.Infrastructure.Navigation
{
    public interface INavigationService
    {
        event ValueEventHandler<NavigationFailedEventParameters> NavigationFailed;

        void Navigate(string region, string target, NavigationParameters parameters = null);

        bool CanNavigateTo(string region);

        void GoBack(string region);
    }
}
