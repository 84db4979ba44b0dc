/*
 * Declares this nested class's five read-only RawSection fields, its Sections array and its
 * SectionByKey dictionary. Being static readonly, they can be set only by a static initializer or
 * constructor.
 */
using System.Collections.Generic;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        public static partial class UA
        {
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
