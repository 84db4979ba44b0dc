/*
 * Plugs LatencyCheckerSettings into the generic ServiceConfigurationDiscoverer by naming its
 * configuration section key and its fallback value. The constructor only forwards the discovery
 * source and event bus to the base class.
 */
using System.Runtime.CompilerServices;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.LatencyChecker
{
    internal sealed class LatencyCheckerSettingsDiscoverer : ServiceConfigurationDiscoverer<LatencyCheckerSettings>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LatencyCheckerSettingsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, Foundation.Common.Events.IEventBus eventBus) : base(serviceDiscoverySource, eventBus) { }

        /// <summary>
        /// Returns the one shared static instance, so every read yields the same object.
        /// </summary>
        public override LatencyCheckerSettings DefaultConfiguration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return LatencyCheckerSettings.Default; }
        }

        protected override string SectionKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Strings.GetString(Strings.VpnServiceDiscoveryConfigurationSection.LATENCY); }
        }
    }
}
