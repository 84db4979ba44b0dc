/*
 * Runs the desktop interface's startup work after Prism initializes the module, resolving services
 * from the container in a fixed sequence.
 */
using Velbelor.Client.Interface.LaunchStrategy;
using Velbelor.Client.Interface.Services;
using Velbelor.Client.Interface.ViewModels;
using Prism.Ioc;
using Prism.Modularity;
using Vpn.Client.Services.RunOnWindowsLaunch;

namespace Velbelor.Client.Desktop
{
    public sealed partial class InterfaceModule: IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Tray setup runs before the launch strategy executes because the calls happen in this
            // order.
            containerProvider.Resolve<NotifyIconViewModel>().InitializeTray();
            containerProvider.Resolve<IApplicationLaunchStrategy>().Execute();
            // Only the construction matters here, since the resolved instance is discarded.
            containerProvider.Resolve<UpdateWallPresenter>();
            containerProvider.Resolve<IRunOnWindowsLaunchSettingObserver>().Install();
        }
    }
}
