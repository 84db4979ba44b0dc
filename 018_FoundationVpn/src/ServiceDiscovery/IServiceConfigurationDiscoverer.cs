using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>
    /// Enablers to be plugged into service discovery process - a single instance represents one kind
    /// of service operation, e.g. iPerf or ping.
    /// </summary>
    /// <typeparam name="TEntity">Type of service configuration entity (e.g. iPerf or ping).</typeparam>
    public interface IServiceConfigurationDiscoverer<TEntity>
    {
        /// <summary>
        /// Receives an indication if service configuration has changed for discoverer in charge.
        /// </summary>
        /// <remarks>It is assumed that this will be raised by each enabler when the other enabler has changed.</remarks>
        event EventHandler<ValueEventArgs<TEntity>> ConfigurationChanged;

        /// <summary>
        /// Provides low configuration that can be used as a fall-back.
        /// </summary>
        TEntity DefaultConfiguration { get; }

        /// <summary>
        /// Provides configuration entity to be used instead of hard-coded IP addresses.
        /// </summary>
        /// <param name="location">For which virtual location configuration lookup should be done.</param>
        /// <param name="cancellationToken">Allows to cancel execution due to stop criteria.</param>
        /// <returns>Configuration entity (iPerf or ping as an example).</returns>
        Task<TEntity> QueryConfigurationAsync(VpnLocation location, CancellationToken cancellationToken);
    }
}
