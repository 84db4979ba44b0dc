using Prism.Ioc;
using Prism.Modularity;
using Vpn.Client.Interface.LaunchStrategy;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface
{
    public sealed class InterfaceModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Tray setup runs before the launch strategy, so the icon exists for whatever startup
            // flow follows.
            containerProvider.Resolve<NotifyIconViewModel>().InitializeTray();
            containerProvider.Resolve<IApplicationLaunchStrategy>().Execute();
        }
    }
}
