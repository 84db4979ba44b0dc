/*
 * Builds a fixed set of five RawSection objects for each of several locations. Each location
 * exposes them in three ways: one named readonly field per section, an ordered array, and a
 * case-insensitive dictionary keyed by section name. Each nested static class does this in its
 * static constructor, which the runtime runs once, before any static member of that class is first
 * used, so callers never see the fields unset. The constructor must create the five sections
 * before it builds the array and dictionary, because both collections hold the same instances as
 * the fields. Locations differ only in one path segment, e.g. "/us/nyc/..." versus "/us/phl/...".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        public static partial class USNYC
        {
            /// <summary>
            /// Runs once, on first use of any static member of USNYC. The NoInlining attribute asks
            /// the JIT not to inline this method, and every location's static constructor below
            /// carries it too.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static USNYC()
            {
                // Only the Standard section gets the version argument "1.0.0"; the other four pass
                // "TEMPLATE" in that position. Each path is "/us/nyc/" plus the lowercased
                // metadata name, e.g. metadata "Routes" gives "/us/nyc/routes".
                Template = new RawSection(new RawSectionMetadata("Standard", "1.0.0"), "/us/nyc/standard");
                Snis = new RawSection(new RawSectionMetadata("Snis", "TEMPLATE"), "/us/nyc/snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "TEMPLATE"), "/us/nyc/patterns");
                Routes = new RawSection(new RawSectionMetadata("Routes", "TEMPLATE"), "/us/nyc/routes");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "TEMPLATE"), "/us/nyc/ssl");
                // Enumerating Sections yields the fixed order Standard, Snis, Patterns, Routes,
                // Ssl. The array must be built after the five assignments above, or it would
                // capture null entries.
                Sections = new RawSection[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };
                // Lookup ignores case, so "ssl", "SSL" and "Ssl" all return the Ssl instance. Keys
                // follow the metadata names, so the Template field is reached with "Standard", not
                // "Template". A duplicate key here would make the initializer's Add throw, and
                // that would surface as a TypeInitializationException on first use of the class.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Standard", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }
        
        /// <summary>
        /// Same layout as USNYC, with every path under "/us/phl/". The class has no instance
        /// members, and all of its state is set once by its static constructor.
        /// </summary>
        public static class USPHL
        {
            /// <summary>
            /// Standard section, version "1.0.0". Being readonly, it can only be assigned by this
            /// class's static constructor or a field initializer.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            /// <summary>
            /// Five entries in a fixed order; each element is the same object as the matching named
            /// field, not a copy.
            /// </summary>
            public static readonly RawSection[] Sections;
            /// <summary>
            /// Second view of the same five objects, keyed by metadata name and typed as the
            /// interface.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;

            /// <summary>
            /// Runs once per type, before the first read of any field above.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static USPHL()
            {
                // Differs from the USNYC constructor only in the "phl" path segment. The five
                // field assignments must come before the array and dictionary built from them.
                Template = new RawSection(new RawSectionMetadata("Standard", "1.0.0"), "/us/phl/standard");
                Snis = new RawSection(new RawSectionMetadata("Snis", "TEMPLATE"), "/us/phl/snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "TEMPLATE"), "/us/phl/patterns");
                Routes = new RawSection(new RawSectionMetadata("Routes", "TEMPLATE"), "/us/phl/routes");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "TEMPLATE"), "/us/phl/ssl");
                Sections = new RawSection[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };
                // OrdinalIgnoreCase compares characters by code value after case folding, so the
                // current culture never changes which key matches.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Standard", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }
        
        /// <summary>
        /// Third location, with paths under "/us/phx/"; its fields, ordering and lookup rules match
        /// USPHL.
        /// </summary>
        public static class USPHX
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            /// <summary>
            /// Same order as the other locations, so index 0 is always the Standard section.
            /// </summary>
            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static USPHX()
            {
                // Only the "phx" path segment sets this constructor apart from the others.
                Template = new RawSection(new RawSectionMetadata("Standard", "1.0.0"), "/us/phx/standard");
                Snis = new RawSection(new RawSectionMetadata("Snis", "TEMPLATE"), "/us/phx/snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "TEMPLATE"), "/us/phx/patterns");
                Routes = new RawSection(new RawSectionMetadata("Routes", "TEMPLATE"), "/us/phx/routes");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "TEMPLATE"), "/us/phx/ssl");
                Sections = new RawSection[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };
                // The key "Standard" maps to Template, as in every location class here.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Standard", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }
        
        /// <summary>
        /// Location with paths under "/us/pdx/", built the same way as USPHL.
        /// </summary>
        public static class USPDX
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static USPDX()
            {
                // Section creation precedes the collections, for the same ordering reason as in
                // USNYC.
                Template = new RawSection(new RawSectionMetadata("Standard", "1.0.0"), "/us/pdx/standard");
                Snis = new RawSection(new RawSectionMetadata("Snis", "TEMPLATE"), "/us/pdx/snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "TEMPLATE"), "/us/pdx/patterns");
                Routes = new RawSection(new RawSectionMetadata("Routes", "TEMPLATE"), "/us/pdx/routes");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "TEMPLATE"), "/us/pdx/ssl");
                Sections = new RawSection[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };
                // Case-insensitive, so "routes" finds Routes here too.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Standard", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }
        
        /// <summary>
        /// Location with paths under "/us/stl/".
        /// </summary>
        public static class USSTL
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static USSTL()
            {
                // Same metadata values as the other locations: "1.0.0" for Standard and "TEMPLATE"
                // for the other four.
                Template = new RawSection(new RawSectionMetadata("Standard", "1.0.0"), "/us/stl/standard");
                Snis = new RawSection(new RawSectionMetadata("Snis", "TEMPLATE"), "/us/stl/snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "TEMPLATE"), "/us/stl/patterns");
                Routes = new RawSection(new RawSectionMetadata("Routes", "TEMPLATE"), "/us/stl/routes");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "TEMPLATE"), "/us/stl/ssl");
                Sections = new RawSection[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };
                // Lookup by metadata name, not field name.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Standard", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }
        
        /// <summary>
        /// Location with paths under "/us/sfo/".
        /// </summary>
        public static class USSFO
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static USSFO()
            {
                // Each path's last segment is the lowercased metadata name, e.g. "Snis" gives
                // "/us/sfo/snis".
                Template = new RawSection(new RawSectionMetadata("Standard", "1.0.0"), "/us/sfo/standard");
                Snis = new RawSection(new RawSectionMetadata("Snis", "TEMPLATE"), "/us/sfo/snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "TEMPLATE"), "/us/sfo/patterns");
                Routes = new RawSection(new RawSectionMetadata("Routes", "TEMPLATE"), "/us/sfo/routes");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "TEMPLATE"), "/us/sfo/ssl");
                Sections = new RawSection[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Standard", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }
        
        /// <summary>
        /// Location with paths under "/us/sjc/".
        /// </summary>
        public static class USSJC
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static USSJC()
            {
                Template = new RawSection(new RawSectionMetadata("Standard", "1.0.0"), "/us/sjc/standard");
                Snis = new RawSection(new RawSectionMetadata("Snis", "TEMPLATE"), "/us/sjc/snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "TEMPLATE"), "/us/sjc/patterns");
                Routes = new RawSection(new RawSectionMetadata("Routes", "TEMPLATE"), "/us/sjc/routes");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "TEMPLATE"), "/us/sjc/ssl");
                // Array elements alias the fields above, so identity comparisons between the array
                // and the fields hold.
                Sections = new RawSection[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Standard", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }
        
        /// <summary>
        /// Location with paths under "/us/sea/", the last one in this file with its own static
        /// constructor.
        /// </summary>
        public static class USSEA
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static USSEA()
            {
                // Follows the same five-step creation order as every location above.
                Template = new RawSection(new RawSectionMetadata("Standard", "1.0.0"), "/us/sea/standard");
                Snis = new RawSection(new RawSectionMetadata("Snis", "TEMPLATE"), "/us/sea/snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "TEMPLATE"), "/us/sea/patterns");
                Routes = new RawSection(new RawSectionMetadata("Routes", "TEMPLATE"), "/us/sea/routes");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "TEMPLATE"), "/us/sea/ssl");
                Sections = new RawSection[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };
                // A misspelled key would not fail here; it would only make lookups by the correct
                // name miss at run time.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Standard", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }
        
        public static partial class UY
        {
            /// <summary>
            /// Declares the same seven readonly fields as the location classes above. Being
            /// readonly, they can be assigned only by a static constructor or field initializer of
            /// UY.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            /// <summary>
            /// Same role as Sections in the other classes: the five sections in a fixed order.
            /// </summary>
            public static readonly RawSection[] Sections;
            /// <summary>
            /// Same role as SectionByKey elsewhere: the sections looked up by name.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
        
    }
}
