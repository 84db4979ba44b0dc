/*
 * Prism module that registers this product's desktop services in the container: default products,
 * tracking info, connection settings, account linking and Google sign-in. Prism calls
 * RegisterTypes while loading the module and OnInitialized afterwards, which does nothing here.
 */
using Velbelor.Client.Interface.Services;
using Prism.Ioc;
using Prism.Modularity;
using Vpn.Client.Services.Connection;
using Vpn.Client.Services.GoogleSignIn;
using Vpn.Client.Services.Linking;
using Vpn.Client.Services.Subscription;
using Vpn.Client.Services.Tracking.Kochava;

namespace Velbelor.Client.Desktop
{
    internal sealed class VelbelorModule : IModule
    {
        #region IModule members

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IDefaultProductsProvider, VelbelorDefaultProductsProvider>();
            // Unlike the other lines, this registers one prebuilt object rather than a type for
            // the container to construct.
            containerRegistry.RegisterInstance(KochavaInfo.Create("velbelori9q6w775"));
            containerRegistry.RegisterSingleton<IConnectionServiceSettings, ConnectionServiceSettings>();
            containerRegistry.RegisterSingleton<ILinkingService, LinkingService>();
            containerRegistry.RegisterSingleton<IGoogleSignInService, GoogleSignInService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        #endregion
    }
}
