/*
 * Binds the "gpr" discovery section to GprSettings. It gives the generic discoverer base a section
 * key and a fallback configuration, and the base receives the discovery source and the event bus.
 */
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.Gpr
{
    internal sealed class GprSettingsDiscoverer : ServiceConfigurationDiscoverer<GprSettings>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GprSettingsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        /// <summary>
        /// Returns the static GprSettings.Default every time, so each fallback hands out the same
        /// shared object rather than a copy.
        /// </summary>
        public override GprSettings DefaultConfiguration
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GprSettings.Default;
            }
        }

        protected override string SectionKey
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The key is the same text as the data contract name on GprSettings.
                return "gpr";
            }
        }
    }
}
