/*
 * Looks up an embedded section by location and key, trying the table for that location's code
 * first and falling back to the shared table only for the Any or Default location, then converts
 * the match with ToSection.
 */
namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    using Foundation.Vpn.Common;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Static class ServiceDiscoveryResourceExtensions.
    /// </summary>
    internal static class ServiceDiscoveryResourceExtensions
    {
        /// <summary>
        /// Gets the embedded section.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="key">The key.</param>
        /// <returns>Section.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Section GetEmbeddedSection(this VpnLocation location, string key)
        {
            // Both lookups must succeed; a known location code without this key still goes on to
            // the fallback check.
            if (ServiceDiscoveryResource.SectionsByVirtualLocation.TryGetValue(location.Code, out var dict) &&
                dict.TryGetValue(key, out var rawSection))
            {
                return rawSection.ToSection();
            }

            // Other locations get no fallback, so a miss for them returns null.
            if (location == VpnLocation.Any || location == VpnLocation.Default)
            {
                if (ServiceDiscoveryResource.Sections.TryGetValue(key, out var section))
                {
                    return section.ToSection();
                }
            }

            return null;
        }
    }
}
