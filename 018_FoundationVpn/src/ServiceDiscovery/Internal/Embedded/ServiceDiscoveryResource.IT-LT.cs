/*
 * Builds fixed tables of named RawSection values, each made from a RawSectionMetadata holding a
 * section name and a timestamp string, plus a second string argument. Each nested class shown with
 * values exposes the same five sections, Template, Snis, Patterns, Routes and Ssl, in three ways:
 * as separate fields, as an array in that order, and as a dictionary keyed by section name,
 * ignoring case. Callers can walk Sections in its fixed order or look one section up by name
 * through SectionByKey. All fields are static and readonly, so once a class has set them they
 * never point anywhere else.
 */
using System;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        public static partial class IT
        {
            /// <summary>
            /// The static constructor runs once, before the first access to any static member of
            /// IT, and fills its readonly fields. Readonly static fields can be assigned only here
            /// or in field initializers, so moving these assignments into an ordinary method would
            /// not compile.
            /// </summary>
            static IT()
            {
                // The name passed to the metadata matches both the field the section is stored in
                // and its key in SectionByKey below.
                Template = new RawSection(new RawSectionMetadata("Template", "2019-01-03 13:03:55 +00:00"), "");
                Snis = new RawSection(new RawSectionMetadata("Snis", "2019-06-06 05:48:04 +00:00"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "2019-06-04 11:03:52 +00:00"), "");
                Routes = new RawSection(new RawSectionMetadata("Routes", "2019-10-02 06:32:42 +00:00"), "");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "2019-06-04 11:03:52 +00:00"), "");
                // This must run after the five assignments above. An array built earlier would
                // capture the fields before they are set and hold default values instead of the
                // sections.
                Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
                // The comparer is ordinal and ignores case, so "snis", "SNIS" and "Snis" all find
                // Snis, and no culture rules apply. Entries use indexer syntax, so a repeated key,
                // even one differing only in case, overwrites the earlier entry rather than
                // throwing as Add would. Reading a name outside the five through the indexer
                // throws KeyNotFoundException, while TryGetValue returns false.
                SectionByKey = new System.Collections.Generic.Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["Template"] = Template, ["Snis"] = Snis, ["Patterns"] = Patterns, ["Routes"] = Routes, ["Ssl"] = Ssl };
            }
        }
        /// <summary>
        /// Holds the same five sections as IT, with the same names and timestamp strings, but
        /// builds them through static field initializers rather than a static constructor.
        /// </summary>
        public static class ITMIL
        {
            /// <summary>
            /// Static field initializers run in the order they appear, so these five lines must
            /// stay above Sections and SectionByKey.
            /// </summary>
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "2019-01-03 13:03:55 +00:00"), "");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("Snis", "2019-06-06 05:48:04 +00:00"), "");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("Routes", "2019-10-02 06:32:42 +00:00"), "");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("Ssl", "2019-06-04 11:03:52 +00:00"), "");
            /// <summary>
            /// Walking Sections by index gives Template, Snis, Patterns, Routes, Ssl, so
            /// Sections[3] is Routes. Placed above the field lines, this array would collect fields
            /// that are not yet assigned.
            /// </summary>
            public static readonly RawSection[] Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
            /// <summary>
            /// Readonly keeps this field pointing at the same dictionary. It does not stop entries
            /// from being added or replaced through the IDictionary interface, and every reader of
            /// this class shares the one instance.
            /// </summary>
            public static readonly System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new System.Collections.Generic.Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["Template"] = Template, ["Snis"] = Snis, ["Patterns"] = Patterns, ["Routes"] = Routes, ["Ssl"] = Ssl };
        }
        /// <summary>
        /// Built exactly as ITMIL, with identical arguments. Each class makes its own values, so
        /// changing one class's lines leaves the others as they are.
        /// </summary>
        public static class ITROM
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "2019-01-03 13:03:55 +00:00"), "");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("Snis", "2019-06-06 05:48:04 +00:00"), "");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("Routes", "2019-10-02 06:32:42 +00:00"), "");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("Ssl", "2019-06-04 11:03:52 +00:00"), "");
            /// <summary>
            /// Keeps the same order as every other Sections array here, so an index means the same
            /// section in each class.
            /// </summary>
            public static readonly RawSection[] Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
            public static readonly System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new System.Collections.Generic.Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["Template"] = Template, ["Snis"] = Snis, ["Patterns"] = Patterns, ["Routes"] = Routes, ["Ssl"] = Ssl };
        }
        /// <summary>
        /// Same construction and field order as the classes above, so the rule about initializer
        /// order applies here too.
        /// </summary>
        public static class JP
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "2019-01-03 13:03:55 +00:00"), "");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("Snis", "2019-06-06 05:48:04 +00:00"), "");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("Routes", "2019-10-02 06:32:42 +00:00"), "");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("Ssl", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection[] Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
            /// <summary>
            /// Each class has its own dictionary, so a lookup made through this one finds only this
            /// class's sections.
            /// </summary>
            public static readonly System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new System.Collections.Generic.Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["Template"] = Template, ["Snis"] = Snis, ["Patterns"] = Patterns, ["Routes"] = Routes, ["Ssl"] = Ssl };
        }
        /// <summary>
        /// Same construction as the classes above.
        /// </summary>
        public static class KG
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "2019-01-03 13:03:55 +00:00"), "");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("Snis", "2019-06-06 05:48:04 +00:00"), "");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("Routes", "2019-10-02 06:32:42 +00:00"), "");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("Ssl", "2019-06-04 11:03:52 +00:00"), "");
            /// <summary>
            /// Built after the five fields for the same ordering reason.
            /// </summary>
            public static readonly RawSection[] Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
            public static readonly System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new System.Collections.Generic.Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["Template"] = Template, ["Snis"] = Snis, ["Patterns"] = Patterns, ["Routes"] = Routes, ["Ssl"] = Ssl };
        }
        /// <summary>
        /// Same construction as the classes above.
        /// </summary>
        public static class KZ
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "2019-01-03 13:03:55 +00:00"), "");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("Snis", "2019-06-06 05:48:04 +00:00"), "");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("Routes", "2019-10-02 06:32:42 +00:00"), "");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("Ssl", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection[] Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
            /// <summary>
            /// Same case-insensitive keys. Because entries are set through the indexer, a duplicate
            /// key would replace the earlier entry here as well.
            /// </summary>
            public static readonly System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new System.Collections.Generic.Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["Template"] = Template, ["Snis"] = Snis, ["Patterns"] = Patterns, ["Routes"] = Routes, ["Ssl"] = Ssl };
        }
        /// <summary>
        /// Same construction as the classes above.
        /// </summary>
        public static class LA
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "2019-01-03 13:03:55 +00:00"), "");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("Snis", "2019-06-06 05:48:04 +00:00"), "");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("Routes", "2019-10-02 06:32:42 +00:00"), "");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("Ssl", "2019-06-04 11:03:52 +00:00"), "");
            /// <summary>
            /// Five entries in the shared order.
            /// </summary>
            public static readonly RawSection[] Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
            public static readonly System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new System.Collections.Generic.Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["Template"] = Template, ["Snis"] = Snis, ["Patterns"] = Patterns, ["Routes"] = Routes, ["Ssl"] = Ssl };
        }
        /// <summary>
        /// Same construction as the classes above.
        /// </summary>
        public static class LI
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "2019-01-03 13:03:55 +00:00"), "");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("Snis", "2019-06-06 05:48:04 +00:00"), "");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("Routes", "2019-10-02 06:32:42 +00:00"), "");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("Ssl", "2019-06-04 11:03:52 +00:00"), "");
            public static readonly RawSection[] Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
            /// <summary>
            /// Same keys and comparer as in every other class.
            /// </summary>
            public static readonly System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new System.Collections.Generic.Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["Template"] = Template, ["Snis"] = Snis, ["Patterns"] = Patterns, ["Routes"] = Routes, ["Ssl"] = Ssl };
        }
        public static partial class LT
        {
            /// <summary>
            /// These readonly static fields have no initializer on their declarations, so any value
            /// they hold must come from a static constructor of LT. C# runs that constructor before
            /// the first access to them.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            /// <summary>
            /// Whatever assigns these two must do so after the five fields above, for the same
            /// reason as in IT's constructor.
            /// </summary>
            public static readonly RawSection[] Sections;
            public static readonly System.Collections.Generic.IDictionary<string, RawSection> SectionByKey;
        }
    }
}
