/*
 * Registers the desktop client's alert, error, confirmation and reconnect services in the Prism
 * container, mapping each interface to one implementation.
 */
using Velbelor.Client.Interface;
using Velbelor.Client.Interface.Services;
using Velbelor.Client.Interface.ViewModels.Dialogs;
using Prism.Ioc;
using Prism.Modularity;
using Vpn.Client.Interface.Services;
using Vpn.Client.Services.Dialogs;

namespace Velbelor.Client.Desktop
{
    public class NotificationModule: IModule
    {
        /// <summary>
        /// Singleton registration makes every resolve of one of these interfaces return the same
        /// instance for the container's lifetime.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAlertService, VelbelorAlertService>();
            containerRegistry.RegisterSingleton<IErrorNotificationService, ErrorNotificationService>();
            containerRegistry.RegisterSingleton<IConfirmationDialogService, ConfirmationDialogService>();
            containerRegistry.RegisterSingleton<IReconnectDialogService, ReconnectDialogService>();
        }

        /// <summary>
        /// No service is resolved here, so this module creates none of them at startup.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
