/*
 * Discovers the virtual_locations section through the shared discoverer base. Its fallback is
 * built from an embedded resource by converting each VpnLocation tree, recursively, into
 * VirtualLocation nodes.
 */
using System.Linq;
using Foundation.Common.Events;
using Foundation.Vpn.Common;
using Foundation.Vpn.ServiceDiscovery.Internal.Embedded;

namespace Foundation.Vpn.ServiceDiscovery.VirtualLocations
{
    internal sealed class VirtualLocationsDiscoverer : ServiceConfigurationDiscoverer<VirtualLocationsSettings>
    {
        public VirtualLocationsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override VirtualLocationsSettings DefaultConfiguration
        {
            get
            {
                // The embedded list is converted again on every read, so each caller gets its own
                // array.
                return new VirtualLocationsSettings
                {
                    Locations = ServiceDiscoveryResource.VirtualLocations
                        .Select(ToVirtualLocation)
                        .ToArray()
                };
            }
        }

        protected override string SectionKey
        {
            get { return "virtual_locations"; }
        }

        /// <summary>
        /// Recurses through SubLocations. For example, a location with two sublocations becomes a
        /// node whose two children are themselves converted. A leaf gets an empty Children array,
        /// not null. IsAvailable is never copied, so every node keeps its default value of false.
        /// </summary>
        internal static VirtualLocation ToVirtualLocation(VpnLocation location)
        {
            return new VirtualLocation
            {
                Code = location.Code,
                Children = location.SubLocations.Select(ToVirtualLocation).ToArray()
            };
        }
    }
}
