/*
 * Exposes the "experiments" section as an open dictionary of toggles. The discovery source and
 * event bus go to the shared discoverer base, and this subclass adds only the key and an empty
 * default.
 */
using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery.Internal.Embedded;

namespace Foundation.Vpn.ServiceDiscovery.Experiments
{
    internal sealed class ExperimentTogglesDiscoverer : ServiceConfigurationDiscoverer<ExperimentsToggles>
    {
        public ExperimentTogglesDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override ExperimentsToggles DefaultConfiguration
        {
            get
            {
                return new ExperimentsToggles();
            }
        }

        protected override string SectionKey
        {
            // ExperimentsDiscoverer uses this same key, so one section is read twice: once as a
            // typed contract and here as untyped name/value pairs.
            get { return "experiments"; }
        }
    }
}
