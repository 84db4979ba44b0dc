/*
 * Defines five read-only RawSection members for this nested class. They are exposed individually,
 * as the position-ordered Sections array, and through SectionByKey. A single static constructor
 * run fills every member before any of them is read, and readonly forbids reassignment afterwards.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        public static class TR
        {
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            static TR()
            {
                Template = new RawSection(new RawSectionMetadata("", ""), "");
                Snis = new RawSection(new RawSectionMetadata("", ""), "");
                Patterns = new RawSection(new RawSectionMetadata("", ""), "");
                Routes = new RawSection(new RawSectionMetadata("", ""), "");
                Ssl = new RawSection(new RawSectionMetadata("", ""), "");
                // This reads the five fields, so it sits after their assignments. Otherwise
                // Sections would contain nulls in place of Template, Snis, Patterns, Routes and
                // Ssl.
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };
                // OrdinalIgnoreCase means keys differing only in letter case are treated as the
                // same key.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [""] = Template,
                    [""] = Snis,
                    [""] = Patterns,
                    [""] = Routes,
                    [""] = Ssl
                };
            }
        }
    }
}
