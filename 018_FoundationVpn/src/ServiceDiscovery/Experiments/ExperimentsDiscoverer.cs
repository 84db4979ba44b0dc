/*
 * Maps the "experiments" section to ExperimentsData through the shared discoverer base. It
 * supplies a default in which every part has a usable value.
 */
using System;
using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery.Internal.Embedded;

namespace Foundation.Vpn.ServiceDiscovery.Experiments
{
    internal sealed class ExperimentsDiscoverer : ServiceConfigurationDiscoverer<ExperimentsData>
    {
        public ExperimentsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override ExperimentsData DefaultConfiguration
        {
            get
            {
                // Each read builds a fresh object. Its HydraRpcExperiment comes from the
                // ExperimentsData constructor, so it times out at 2000 ms, and a fixed speed test
                // server list URL is filled in.
                return new ExperimentsData
                {
                    OoklaSpeedTestConfigUrl = new Uri("https://speedtest.example/api/speedtest/servers")
                };
            }
        }

        protected override string SectionKey
        {
            get { return "experiments"; }
        }
    }
}
