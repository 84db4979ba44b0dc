/*
 * Builds a fixed set of five raw sections for each region code: Template, Snis, Patterns, Routes
 * and Ssl. Each section is a RawSection made from a RawSectionMetadata that pairs a YAML file name
 * with a key string, plus the region code itself. Each nested static class fills its fields once
 * in its static constructor and exposes them three ways: as individual fields, as the ordered
 * Sections array, and through SectionByKey, a case-insensitive lookup by file name. Every key
 * string follows one pattern: VPN_SERVICE_DISCOVERY_, then the region code, then the file name
 * with its dot turned into an underscore. For example, "Snis.yaml" under "PL" becomes
 * VPN_SERVICE_DISCOVERY_PL_Snis_yaml.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded {
    internal static partial class ServiceDiscoveryResource {
        public static partial class PK {
            /// <summary>
            /// The runtime runs this constructor at most once, before the first access to any
            /// static member of PK, and lets only one thread run it. If any RawSection construction
            /// here throws, every later access to PK throws TypeInitializationException instead of
            /// retrying.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static PK() {
                // All five sections receive the same region string "PK" as their second argument,
                // so they differ only in file name and key string.
                Template = new RawSection(new RawSectionMetadata("Template.yaml", "VPN_SERVICE_DISCOVERY_PK_Template_yaml"), "PK");
                Snis = new RawSection(new RawSectionMetadata("Snis.yaml", "VPN_SERVICE_DISCOVERY_PK_Snis_yaml"), "PK");
                Patterns = new RawSection(new RawSectionMetadata("Patterns.yaml", "VPN_SERVICE_DISCOVERY_PK_Patterns_yaml"), "PK");
                Routes = new RawSection(new RawSectionMetadata("Routes.yaml", "VPN_SERVICE_DISCOVERY_PK_Routes_yaml"), "PK");
                Ssl = new RawSection(new RawSectionMetadata("Ssl.yaml", "VPN_SERVICE_DISCOVERY_PK_Ssl_yaml"), "PK");

                // The array is built only after all five fields are assigned; static fields start
                // null, so moving it above the assignments would store nulls. Code that iterates
                // Sections sees the order Template, Snis, Patterns, Routes, Ssl.
                Sections = new[] {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl
                };
                
                // OrdinalIgnoreCase compares without culture rules and ignores letter case, so
                // "ROUTES.YAML" and "routes.yaml" both find Routes. A repeated key in this
                // initializer would make Dictionary.Add throw inside the static constructor and
                // leave the class unusable.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                    { "Template.yaml", Template },
                    { "Snis.yaml", Snis },
                    { "Patterns.yaml", Patterns },
                    { "Routes.yaml", Routes },
                    { "Ssl.yaml", Ssl },
                };
            }
        }
        /// <summary>
        /// Same layout as PK, with "PL" as the region code in every key string and every section.
        /// </summary>
        public static class PL {
            /// <summary>
            /// Each of these five fields is assigned only in the static constructor; readonly
            /// blocks any later reassignment.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            /// <summary>
            /// readonly fixes which array the field refers to, not the array's elements. The array
            /// holds the same five instances as the fields above, not copies.
            /// </summary>
            public static readonly RawSection[] Sections;
            /// <summary>
            /// The declared type is IDictionary, but the object is a Dictionary with ordinal,
            /// case-insensitive keys. TryGetValue returns false for any name other than the five
            /// file names, while the indexer throws KeyNotFoundException.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;

            /// <summary>
            /// Runs lazily, on the first touch of any PL static member, so PL sections are never
            /// constructed if only other region classes are used.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static PL() {
                Template = new RawSection(new RawSectionMetadata("Template.yaml", "VPN_SERVICE_DISCOVERY_PL_Template_yaml"), "PL");
                Snis = new RawSection(new RawSectionMetadata("Snis.yaml", "VPN_SERVICE_DISCOVERY_PL_Snis_yaml"), "PL");
                Patterns = new RawSection(new RawSectionMetadata("Patterns.yaml", "VPN_SERVICE_DISCOVERY_PL_Patterns_yaml"), "PL");
                Routes = new RawSection(new RawSectionMetadata("Routes.yaml", "VPN_SERVICE_DISCOVERY_PL_Routes_yaml"), "PL");
                Ssl = new RawSection(new RawSectionMetadata("Ssl.yaml", "VPN_SERVICE_DISCOVERY_PL_Ssl_yaml"), "PL");

                // The order matches PK and every other region class, so the same index selects the
                // same kind of section in any region.
                Sections = new[] {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl
                };
                
                // The keys repeat the first argument given to each RawSectionMetadata above, so
                // renaming a file means changing both places.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                    { "Template.yaml", Template },
                    { "Snis.yaml", Snis },
                    { "Patterns.yaml", Patterns },
                    { "Routes.yaml", Routes },
                    { "Ssl.yaml", Ssl },
                };
            }
        }
        /// <summary>
        /// Region class for "PT", built exactly like PL.
        /// </summary>
        public static class PT {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            /// <summary>
            /// Always five entries, in the same order as the fields.
            /// </summary>
            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static PT() {
                // Each key string embeds "PT" in the same position as the other regions, between
                // the common prefix and the file name.
                Template = new RawSection(new RawSectionMetadata("Template.yaml", "VPN_SERVICE_DISCOVERY_PT_Template_yaml"), "PT");
                Snis = new RawSection(new RawSectionMetadata("Snis.yaml", "VPN_SERVICE_DISCOVERY_PT_Snis_yaml"), "PT");
                Patterns = new RawSection(new RawSectionMetadata("Patterns.yaml", "VPN_SERVICE_DISCOVERY_PT_Patterns_yaml"), "PT");
                Routes = new RawSection(new RawSectionMetadata("Routes.yaml", "VPN_SERVICE_DISCOVERY_PT_Routes_yaml"), "PT");
                Ssl = new RawSection(new RawSectionMetadata("Ssl.yaml", "VPN_SERVICE_DISCOVERY_PT_Ssl_yaml"), "PT");

                Sections = new[] {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl
                };
                
                // A lookup such as SectionByKey["Ssl.yaml"] returns the same instance as the Ssl
                // field.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                    { "Template.yaml", Template },
                    { "Snis.yaml", Snis },
                    { "Patterns.yaml", Patterns },
                    { "Routes.yaml", Routes },
                    { "Ssl.yaml", Ssl },
                };
            }
        }
        /// <summary>
        /// Region class for "RO", built exactly like PL.
        /// </summary>
        public static class RO {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            /// <summary>
            /// If a RawSection constructor throws here, only RO becomes unusable; the other region
            /// classes initialize independently.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static RO() {
                // Section construction order follows field declaration order, but nothing below
                // depends on it beyond all five being set before Sections.
                Template = new RawSection(new RawSectionMetadata("Template.yaml", "VPN_SERVICE_DISCOVERY_RO_Template_yaml"), "RO");
                Snis = new RawSection(new RawSectionMetadata("Snis.yaml", "VPN_SERVICE_DISCOVERY_RO_Snis_yaml"), "RO");
                Patterns = new RawSection(new RawSectionMetadata("Patterns.yaml", "VPN_SERVICE_DISCOVERY_RO_Patterns_yaml"), "RO");
                Routes = new RawSection(new RawSectionMetadata("Routes.yaml", "VPN_SERVICE_DISCOVERY_RO_Routes_yaml"), "RO");
                Ssl = new RawSection(new RawSectionMetadata("Ssl.yaml", "VPN_SERVICE_DISCOVERY_RO_Ssl_yaml"), "RO");

                Sections = new[] {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl
                };
                
                // The lookup is case-insensitive for file names only; it does not accept key
                // strings such as the second RawSectionMetadata argument.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                    { "Template.yaml", Template },
                    { "Snis.yaml", Snis },
                    { "Patterns.yaml", Patterns },
                    { "Routes.yaml", Routes },
                    { "Ssl.yaml", Ssl },
                };
            }
        }
        /// <summary>
        /// Region class for "RU", built exactly like PL.
        /// </summary>
        public static class RU {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            /// <summary>
            /// Static field initialization for RU happens entirely in this constructor; the fields
            /// have no inline initializers.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static RU() {
                // The region argument "RU" matches the code embedded in every key string below.
                Template = new RawSection(new RawSectionMetadata("Template.yaml", "VPN_SERVICE_DISCOVERY_RU_Template_yaml"), "RU");
                Snis = new RawSection(new RawSectionMetadata("Snis.yaml", "VPN_SERVICE_DISCOVERY_RU_Snis_yaml"), "RU");
                Patterns = new RawSection(new RawSectionMetadata("Patterns.yaml", "VPN_SERVICE_DISCOVERY_RU_Patterns_yaml"), "RU");
                Routes = new RawSection(new RawSectionMetadata("Routes.yaml", "VPN_SERVICE_DISCOVERY_RU_Routes_yaml"), "RU");
                Ssl = new RawSection(new RawSectionMetadata("Ssl.yaml", "VPN_SERVICE_DISCOVERY_RU_Ssl_yaml"), "RU");

                // Adding a sixth section means declaring a field, constructing it, and adding it
                // both here and to SectionByKey.
                Sections = new[] {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl
                };
                
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                    { "Template.yaml", Template },
                    { "Snis.yaml", Snis },
                    { "Patterns.yaml", Patterns },
                    { "Routes.yaml", Routes },
                    { "Ssl.yaml", Ssl },
                };
            }
        }
        /// <summary>
        /// Region class for "SG", built exactly like PL.
        /// </summary>
        public static class SG {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            /// <summary>
            /// Both access paths, the fields and SectionByKey, trigger this same single run.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static SG() {
                Template = new RawSection(new RawSectionMetadata("Template.yaml", "VPN_SERVICE_DISCOVERY_SG_Template_yaml"), "SG");
                Snis = new RawSection(new RawSectionMetadata("Snis.yaml", "VPN_SERVICE_DISCOVERY_SG_Snis_yaml"), "SG");
                Patterns = new RawSection(new RawSectionMetadata("Patterns.yaml", "VPN_SERVICE_DISCOVERY_SG_Patterns_yaml"), "SG");
                Routes = new RawSection(new RawSectionMetadata("Routes.yaml", "VPN_SERVICE_DISCOVERY_SG_Routes_yaml"), "SG");
                Ssl = new RawSection(new RawSectionMetadata("Ssl.yaml", "VPN_SERVICE_DISCOVERY_SG_Ssl_yaml"), "SG");

                Sections = new[] {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl
                };
                
                // With five fixed keys, any other name, including an empty string, is not found; a
                // null key makes the dictionary throw ArgumentNullException.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                    { "Template.yaml", Template },
                    { "Snis.yaml", Snis },
                    { "Patterns.yaml", Patterns },
                    { "Routes.yaml", Routes },
                    { "Ssl.yaml", Ssl },
                };
            }
        }
        /// <summary>
        /// Region class for "KR", built exactly like PL.
        /// </summary>
        public static class KR {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static KR() {
                // The region string "KR" and the key string are set once and shared by every
                // reader of this field.
                Template = new RawSection(new RawSectionMetadata("Template.yaml", "VPN_SERVICE_DISCOVERY_KR_Template_yaml"), "KR");
                Snis = new RawSection(new RawSectionMetadata("Snis.yaml", "VPN_SERVICE_DISCOVERY_KR_Snis_yaml"), "KR");
                Patterns = new RawSection(new RawSectionMetadata("Patterns.yaml", "VPN_SERVICE_DISCOVERY_KR_Patterns_yaml"), "KR");
                Routes = new RawSection(new RawSectionMetadata("Routes.yaml", "VPN_SERVICE_DISCOVERY_KR_Routes_yaml"), "KR");
                Ssl = new RawSection(new RawSectionMetadata("Ssl.yaml", "VPN_SERVICE_DISCOVERY_KR_Ssl_yaml"), "KR");

                Sections = new[] {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl
                };
                
                // The values map to the same instances as the Template, Snis, Patterns, Routes and
                // Ssl fields, so either path yields reference-equal results.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                    { "Template.yaml", Template },
                    { "Snis.yaml", Snis },
                    { "Patterns.yaml", Patterns },
                    { "Routes.yaml", Routes },
                    { "Ssl.yaml", Ssl },
                };
            }
        }
        /// <summary>
        /// Region class for "ES", built exactly like PL.
        /// </summary>
        public static class ES {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static ES() {
                // Each "ES" key string is distinct from the "ESBCN" region's members declared
                // below.
                Template = new RawSection(new RawSectionMetadata("Template.yaml", "VPN_SERVICE_DISCOVERY_ES_Template_yaml"), "ES");
                Snis = new RawSection(new RawSectionMetadata("Snis.yaml", "VPN_SERVICE_DISCOVERY_ES_Snis_yaml"), "ES");
                Patterns = new RawSection(new RawSectionMetadata("Patterns.yaml", "VPN_SERVICE_DISCOVERY_ES_Patterns_yaml"), "ES");
                Routes = new RawSection(new RawSectionMetadata("Routes.yaml", "VPN_SERVICE_DISCOVERY_ES_Routes_yaml"), "ES");
                Ssl = new RawSection(new RawSectionMetadata("Ssl.yaml", "VPN_SERVICE_DISCOVERY_ES_Ssl_yaml"), "ES");

                Sections = new[] {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl
                };
                
                // Keys again match the file names passed to each RawSectionMetadata for ES.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                    { "Template.yaml", Template },
                    { "Snis.yaml", Snis },
                    { "Patterns.yaml", Patterns },
                    { "Routes.yaml", Routes },
                    { "Ssl.yaml", Ssl },
                };
            }
        }
        public static partial class ESBCN {
            /// <summary>
            /// Declares the same five section fields as the other region classes, named after the
            /// same five YAML files.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            /// <summary>
            /// In the other region classes, this array lists the five sections in field order.
            /// </summary>
            public static readonly RawSection[] Sections;

            /// <summary>
            /// In the other region classes, this map is a case-insensitive lookup from file name to
            /// section.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
