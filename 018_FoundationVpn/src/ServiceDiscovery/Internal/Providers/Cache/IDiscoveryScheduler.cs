using System.Collections.Generic;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers.Cache
{
    /// <summary>
    /// Allows service configuration entities to plan its updates/loads.
    /// </summary>
    internal interface IDiscoveryScheduler
    {
        /// <summary>
        /// Queues items for update.
        /// </summary>
        /// <param name="virtualLocation">Target VL.</param>
        /// <param name="items">Items for update.</param>
        void Schedule(VpnLocation virtualLocation, IReadOnlyCollection<SectionMetadata> items);
    }
}
