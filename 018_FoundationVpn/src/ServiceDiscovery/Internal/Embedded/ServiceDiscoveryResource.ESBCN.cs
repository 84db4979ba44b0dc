/*
 * Fills the five section fields, the ordered Sections array and the SectionByKey dictionary of
 * this nested class. This is done once, in its static constructor, before any member is first
 * read.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        public static partial class ESBCN
        {
            static ESBCN()
            {
                Template = new RawSection(new RawSectionMetadata("", ""), "");
                Snis = new RawSection(new RawSectionMetadata("", ""), "");
                Patterns = new RawSection(new RawSectionMetadata("", ""), "");
                Routes = new RawSection(new RawSectionMetadata("", ""), "");
                Ssl = new RawSection(new RawSectionMetadata("", ""), "");
                // Built only after the five fields above are set, so the array holds those
                // instances and not nulls.
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };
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
