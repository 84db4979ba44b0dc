/*
 * Prism module that fills the container with two client services when it is loaded: a singleton
 * default-products provider and a ready-made KochavaInfo instance. Prism calls RegisterTypes
 * before OnInitialized, and OnInitialized is empty here.
 */
using Prism.Ioc;
using Prism.Modularity;
using System.Runtime.CompilerServices;
using Velbelor.Client.Interface.Services;
using Vpn.Client.Services.Subscription;
using Vpn.Client.Services.Tracking.Kochava;

namespace ClientShell.Modules
{
    internal sealed class ClientModule : IModule
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterTypes(IContainerRegistry e)
        {
            // The container builds one VelbelorDefaultProductsProvider on first resolve and hands
            // it out for every IDefaultProductsProvider request.
            e.RegisterSingleton<IDefaultProductsProvider, VelbelorDefaultProductsProvider>();
            // The KochavaInfo is created once, during registration, from the stored string at
            // index 1086, so every resolve returns that same object.
            e.RegisterInstance<KochavaInfo>(KochavaInfo.Create(EncryptedStrings.StringStore.Get(1086)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnInitialized(IContainerProvider e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClientModule()
        {
            // Runs the same guard-then-monitor calls as the annotation attributes whenever Prism
            // constructs the module.
            RuntimeGuard.Default.Check();
            RuntimeMonitor.Default.Notify();
        }

        #endregion
    }
}
