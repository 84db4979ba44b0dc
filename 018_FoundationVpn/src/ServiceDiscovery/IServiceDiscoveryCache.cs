using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>
    /// Cache to store service discovery results.
    /// </summary>
    public interface IServiceDiscoveryCache
    {
        /// <summary>
        /// Returns if object is available.
        /// </summary>
        /// <typeparam name="T">Type of object to return.</typeparam>
        /// <param name="key">Object unique key.</param>
        /// <param name="cachedObject">Actual object.</param>
        /// <returns>True if object is present.</returns>
        bool TryGetObject<T>(string key, out T cachedObject);

        /// <summary>
        /// Update object in cache.
        /// </summary>
        /// <typeparam name="T">Type of object to update.</typeparam>
        /// <param name="key">Object unique key.</param>
        /// <param name="cachedObject">New object.</param>
        void UpdateObject<T>(string key, T cachedObject);

        /// <summary>
        /// Try to lookup a virtual location from cache.
        /// </summary>
        /// <param name="location">Virtual location to lookup.</param>
        /// <param name="result">Cache scoped to virtual location.</param>
        /// <returns>True if scoped cache present.</returns>
        bool TryGetForLocation(VpnLocation location, out IServiceDiscoveryCache result);
    }
}
