/*
 * Lets callers name a view by its type instead of passing a region name and a view name string. In
 * MainRegion the navigation target becomes the type's simple name, and notes travel to the target
 * as a "notes" parameter.
 */
using System.Windows.Controls;
using Foundation.Annotations;
using Prism.Regions;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Infrastructure.Navigation;

namespace Velbelor.Windows.Interface.Extensions
{
    public static class NavigationExtensions
    {
        public static void NavigateTo<T>([NotNull] this INavigationService navigationService, string notes = "")
        {
            Check.NotNull(navigationService, nameof(navigationService));

            // Notes defaults to an empty string, so the receiving view always finds the "notes"
            // key.
            NavigationParameters parameters = new NavigationParameters
            {
                {"notes", notes},
            };

            navigationService.NavigateTo<T>(parameters);
        }

        /// <summary>
        /// Views must be registered under their class name, because typeof(T).Name is the
        /// navigation target.
        /// </summary>
        public static void NavigateTo<T>([NotNull] this INavigationService navigationService, NavigationParameters parameters)
        {
            Check.NotNull(navigationService, nameof(navigationService));
            Check.NotNull(parameters, nameof(parameters));

            var viewName = typeof(T).Name;
            navigationService.Navigate("MainRegion", viewName, parameters);
        }

        public static void Show<T>([NotNull] this IDialogService dialogService,
            string notes = "")
            where T : UserControl
        {
            Check.NotNull(dialogService, nameof(dialogService));

            NavigationParameters parameters = new NavigationParameters
            {
                {"notes", notes},
            };

            dialogService.Show<T>(parameters);
        }
    }
}
