/*
 * Plugs bandwidth settings into the shared service configuration discoverer. The base class
 * receives the discovery source and event bus, and this subclass supplies the section key and a
 * fallback value.
 */
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.Bandwidth
{
    internal sealed class BandwidthSettingsDiscoverer : ServiceConfigurationDiscoverer<BandwidthSettings>
    {
        public BandwidthSettingsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override BandwidthSettings DefaultConfiguration
        {
            get
            {
                // A new object on every read, so callers never share one default instance.
                return new BandwidthSettings();
            }
        }

        protected override string SectionKey
        {
            get { return "bandwidth"; }
        }
    }
}
