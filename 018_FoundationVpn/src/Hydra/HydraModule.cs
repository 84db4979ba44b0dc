/*
 * Registers the Hydra services: HydraProfile is appended to the singleton IVpnProfile collection,
 * and the Hydra configuration validator and factory are registered as singletons.
 */
using Foundation.Annotations;
using Foundation.Vpn.Common;
using Foundation.Vpn.Sdk;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.Hydra
{
    public sealed class HydraModule : IServiceModule
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Register(IServiceRegistrar registrar)
        {
            Check.NotNull(() => registrar);

            registrar.AppendToSingletonCollection<IVpnProfile, HydraProfile>();
            registrar.RegisterSingleton<IHydraConfigurationValidator, HydraConfigurationValidator>();
            registrar.RegisterSingleton<IHydraConfigurationFactory, HydraConfigurationFactory>();
        }
    }
}
