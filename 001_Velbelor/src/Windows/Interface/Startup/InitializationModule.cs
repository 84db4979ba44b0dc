namespace Velbelor.Windows.Interface.Startup
{
    #region  : USINGS

    using Prism.Ioc;
    using Prism.Modularity;
    using System.Runtime.CompilerServices;
    using Velbelor.Windows.Interface.ViewModels;
    using Velbelor.Windows.Interface.Services;

    #endregion

    /// <summary>
    ///     Module that initializes the notify icon view model and starts the startup service
    /// </summary>
    internal sealed partial class InitializationModule :
        IModule
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // The notify icon view model is initialized before the startup service is started;
            // keep this order when adding steps.
            containerProvider.Resolve<NotifyIconViewModel>().Initialize();

            containerProvider.Resolve<StartupService>().Start();
        }
    }
}
