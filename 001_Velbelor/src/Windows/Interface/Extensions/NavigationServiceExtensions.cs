/*
 * Navigates the content region to a view named after a type parameter. The first overload wraps a
 * notes string as navigation parameters under the "notes" key and passes them to the second
 * overload, which does the navigation.
 */
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Runtime;
using Prism.Regions;

namespace Velbelor.Windows.Interface.Extensions
{
    public static class NavigationServiceExtensions
    {
        public static void NavigateTo<T>(this INavigationService navigationService, string notes = "")
        {
            navigationService.ValidateNotNull("navigationService");
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("notes", notes);
            NavigateTo<T>(navigationService, parameters);
        }

        public static void NavigateTo<T>(this INavigationService navigationService, NavigationParameters parameters)
        {
            navigationService.ValidateNotNull("navigationService");
            parameters.ValidateNotNull("parameters");
            // Only the simple type name is used, so a class named MainView navigates to "MainView"
            // whatever its namespace.
            string viewName = typeof (T).Name;
            navigationService.Navigate("ContentRegion", viewName, parameters);
        }
    }
}
