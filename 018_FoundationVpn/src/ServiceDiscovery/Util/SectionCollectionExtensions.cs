using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Vpn.ServiceDiscovery.Util
{
    public static class SectionCollectionExtensions
    {
        /// <summary>
        /// The section with the key (case ignored), or null.
        /// </summary>
        public static Section Find(this IEnumerable<Section> sections, string key)
        {
            return sections?.FirstOrDefault(s => string.Equals(s.Metadata.Key, key, StringComparison.OrdinalIgnoreCase));
        }
    }
}
