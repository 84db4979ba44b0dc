using Foundation.Annotations;
using Foundation.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery;
using System;

namespace Foundation.Vpn
{
    /// <summary>
    /// Service discovery extensions.
    /// </summary>
    public static class ServiceDiscoveryExtensions
	{
        /// <summary>
        /// Gets observable sequence that on Next notivies on new discovery data.
        /// </summary>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        /// <param name="discoverer">Service discoverer.</param>
        /// <param name="virtualLocation">Virtual location for App credentials setter.</param>
        /// <returns>Service discovery result observer</returns>
        public static IObservable<TEntity> GetObservable<TEntity>(this IServiceConfigurationDiscoverer<TEntity> discoverer, VpnLocation virtualLocation)
		{
			Check.NotNull(discoverer, nameof(discoverer));
			Check.NotNull(virtualLocation, nameof(virtualLocation));

			// The location is added to the discovery parameters of every request made by this
			// observable.
			return discoverer.GetObservable(builder => builder.WithVirtualLocation(virtualLocation));
		}

		/// <summary>
		/// Set virtual location to parameters bulder.
		/// </summary>
		public static IServiceDiscoveryParametersBuilder WithVirtualLocation(this IServiceDiscoveryParametersBuilder parametersBuilder, VpnLocation virtualLocation)
		{
			Check.NotNull(parametersBuilder, nameof(parametersBuilder));
			Check.NotNull(virtualLocation, nameof(virtualLocation));

			// Only the location code is sent, under the parameter name the discovery side reads.
			parametersBuilder.SetParameter("vpnLocationCode", virtualLocation.Code);
			// Returns the same builder so calls can be chained.
			return parametersBuilder;
		}
	}
}
