/*
 * Registers a named resource and two singleton service mappings with a composition registrar. The
 * constructor runs two static initialization calls first, so both finish before Register can be
 * called on an instance.
 */
using System.Runtime.CompilerServices;
using Foundation.Composition;
using Velbelor.Storage;

namespace Velbelor {
    internal sealed class PlatformCompositionModule :
        ICompositionModule {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Register(ICompositionRegistrar registrar) {
            RegistrarResourceExtensions.RegisterResource<ICompositionRegistrar>(
                registrar,
                "File/DCHLMHIFFJNHGENOEGEGMBFOODFILOJGCOFH");
            // Each interface is mapped to one shared instance of its implementation.
            registrar.RegisterSingleton<Vpn.Client.Sdk.Management.IServiceNameInfo, ServiceNameInfo>();
            registrar.RegisterSingleton<Foundation.Sdk.IPathCatalog, PathCatalog>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlatformCompositionModule() {
            // ModuleInitializer runs before StartupServices.
            ModuleInitializer.Initialize();
            StartupServices.Initialize();
        }
    }
}
