/*
 * Binds the "if_config" discovery section to InterfaceConfig. It gives the generic discoverer base
 * the section key and a fallback configuration, and the base receives the discovery source and the
 * event bus.
 */
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.IfConfig
{
    internal sealed class InterfaceConfigDiscoverer : ServiceConfigurationDiscoverer<InterfaceConfig>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public InterfaceConfigDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override InterfaceConfig DefaultConfiguration
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // InterfaceConfig.Default builds a new object on each call, so every fallback
                // returns a separate DHCP configuration rather than one shared instance.
                return InterfaceConfig.Default;
            }
        }

        protected override string SectionKey
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The key is the same text as the data contract name on InterfaceConfig.
                return "if_config";
            }
        }
    }
}
