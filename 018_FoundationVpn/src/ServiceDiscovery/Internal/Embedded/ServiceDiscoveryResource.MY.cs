/*
 * Each nested two-letter class builds five RawSection values, pairing each with a
 * RawSectionMetadata that holds a section key and that class's own text resource name,
 * SecureDnsTemplate.<class name>.txt. Each static constructor first creates the five sections and
 * then collects those same instances into an ordered array and a case-insensitive key lookup. A
 * caller can therefore reach one section by its field, by its position or by its key. The classes
 * share no state, and each static constructor runs once, on the first access to one of its static
 * members.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.CodeDom.Compiler;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded {
    
    internal static partial class ServiceDiscoveryResource {
        
        public static partial class MY {

            static MY() {
                // Template and Routes are both built with the metadata key "Metadata" and differ
                // only in the final string argument, so the key alone does not tell them apart.
                Template = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.MY.txt"), "Template");
                Snis = new RawSection(new RawSectionMetadata("SNIS", "SecureDnsTemplate.MY.txt"), "Snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "SecureDnsTemplate.MY.txt"), "Patterns");
                // Same "Metadata" key as Template, paired with the same resource file.
                Routes = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.MY.txt"), "Routes");
                Ssl = new RawSection(new RawSectionMetadata("SSL", "SecureDnsTemplate.MY.txt"), "Ssl");
                
                // The order is fixed at five entries: Sections[0] is Template, [1] Snis, [2]
                // Patterns, [3] Routes and [4] Ssl. Callers indexing by position depend on it.
                Sections = new RawSection[] {
                        Template,
                        Snis,
                        Patterns,
                        Routes,
                        Ssl,
                        };

                // Indexer assignments in a collection initializer run in order and replace an
                // existing entry instead of throwing as Add would. The second "Metadata" line
                // therefore overwrites Template with Routes. The lookup ends with four keys, and
                // SectionByKey["metadata"] returns Routes, while Template remains reachable only
                // through its field and Sections[0].
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                        ["Metadata"] = Template,
                        ["SNIS"] = Snis,
                        ["Patterns"] = Patterns,
                        ["Metadata"] = Routes,
                        ["SSL"] = Ssl,
                        };
            }
        }
        
        /// <summary>
        /// Same layout as MY, bound to SecureDnsTemplate.NL.txt. Template, Snis, Patterns, Routes
        /// and Ssl are built with the keys "Metadata", "SNIS", "Patterns", "Metadata" and "SSL".
        /// </summary>
        public static class NL {

            /// <summary>
            /// The five fields are assigned before Sections and SectionByKey are built because
            /// unassigned static fields are still null. Building the array first would store five
            /// nulls that readonly then makes permanent.
            /// </summary>
            static NL() {
                Template = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.NL.txt"), "Template");
                Snis = new RawSection(new RawSectionMetadata("SNIS", "SecureDnsTemplate.NL.txt"), "Snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "SecureDnsTemplate.NL.txt"), "Patterns");
                Routes = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.NL.txt"), "Routes");
                Ssl = new RawSection(new RawSectionMetadata("SSL", "SecureDnsTemplate.NL.txt"), "Ssl");
                
                Sections = new RawSection[] {
                        Template,
                        Snis,
                        Patterns,
                        Routes,
                        Ssl,
                        };

                // OrdinalIgnoreCase compares characters without culture rules, so "ssl", "Ssl" and
                // "SSL" all find Ssl, and "snis" finds Snis.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                        ["Metadata"] = Template,
                        ["SNIS"] = Snis,
                        ["Patterns"] = Patterns,
                        ["Metadata"] = Routes,
                        ["SSL"] = Ssl,
                        };
            }

            /// <summary>
            /// Static readonly fields can only be assigned in the static constructor above. Any new
            /// section needs its field, its constructor line, its Sections entry and its
            /// SectionByKey entry added together.
            /// </summary>
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            /// <summary>
            /// readonly fixes only the array reference. Writing an element such as Sections[1]
            /// still replaces that slot for every later reader.
            /// </summary>
            public static readonly RawSection[] Sections;
            /// <summary>
            /// The value is a mutable Dictionary exposed through IDictionary. The indexer throws
            /// KeyNotFoundException for an absent key such as "Routes", while TryGetValue returns
            /// false.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
        
        /// <summary>
        /// Same layout as NL, reading its sections from SecureDnsTemplate.NO.txt.
        /// </summary>
        public static class NO {

            static NO() {
                Template = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.NO.txt"), "Template");
                Snis = new RawSection(new RawSectionMetadata("SNIS", "SecureDnsTemplate.NO.txt"), "Snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "SecureDnsTemplate.NO.txt"), "Patterns");
                // Shares the "Metadata" key with Template, as in every class here.
                Routes = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.NO.txt"), "Routes");
                Ssl = new RawSection(new RawSectionMetadata("SSL", "SecureDnsTemplate.NO.txt"), "Ssl");
                
                Sections = new RawSection[] {
                        Template,
                        Snis,
                        Patterns,
                        Routes,
                        Ssl,
                        };

                // After these five assignments the lookup holds "Metadata", "SNIS", "Patterns" and
                // "SSL", with "Metadata" mapped to Routes.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                        ["Metadata"] = Template,
                        ["SNIS"] = Snis,
                        ["Patterns"] = Patterns,
                        ["Metadata"] = Routes,
                        ["SSL"] = Ssl,
                        };
            }

            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            /// <summary>
            /// Sections.Length is 5, one more than SectionByKey.Count, because two sections share a
            /// key.
            /// </summary>
            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
        
        /// <summary>
        /// Same layout as NO, bound to SecureDnsTemplate.NP.txt.
        /// </summary>
        public static class NP {

            /// <summary>
            /// Runs once for NP, independent of the other classes' constructors. Touching NP.Ssl
            /// does not build MY or NL.
            /// </summary>
            static NP() {
                Template = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.NP.txt"), "Template");
                Snis = new RawSection(new RawSectionMetadata("SNIS", "SecureDnsTemplate.NP.txt"), "Snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "SecureDnsTemplate.NP.txt"), "Patterns");
                Routes = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.NP.txt"), "Routes");
                Ssl = new RawSection(new RawSectionMetadata("SSL", "SecureDnsTemplate.NP.txt"), "Ssl");
                
                Sections = new RawSection[] {
                        Template,
                        Snis,
                        Patterns,
                        Routes,
                        Ssl,
                        };

                // The lookup reuses the instances already stored in the fields, so
                // SectionByKey["SNIS"] and Snis refer to the same object.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                        ["Metadata"] = Template,
                        ["SNIS"] = Snis,
                        ["Patterns"] = Patterns,
                        ["Metadata"] = Routes,
                        ["SSL"] = Ssl,
                        };
            }

            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
        
        /// <summary>
        /// Same layout as NP, bound to SecureDnsTemplate.NZ.txt.
        /// </summary>
        public static class NZ {

            static NZ() {
                Template = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.NZ.txt"), "Template");
                Snis = new RawSection(new RawSectionMetadata("SNIS", "SecureDnsTemplate.NZ.txt"), "Snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "SecureDnsTemplate.NZ.txt"), "Patterns");
                Routes = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.NZ.txt"), "Routes");
                // The metadata key "SSL" differs in case from the field name Ssl. The ignore-case
                // lookup accepts either spelling.
                Ssl = new RawSection(new RawSectionMetadata("SSL", "SecureDnsTemplate.NZ.txt"), "Ssl");
                
                Sections = new RawSection[] {
                        Template,
                        Snis,
                        Patterns,
                        Routes,
                        Ssl,
                        };

                // The key "Metadata" is assigned twice, and the last assignment (Routes) wins.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                        ["Metadata"] = Template,
                        ["SNIS"] = Snis,
                        ["Patterns"] = Patterns,
                        ["Metadata"] = Routes,
                        ["SSL"] = Ssl,
                        };
            }

            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
        
        /// <summary>
        /// Same layout as NZ, bound to SecureDnsTemplate.PA.txt.
        /// </summary>
        public static class PA {

            static PA() {
                Template = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.PA.txt"), "Template");
                Snis = new RawSection(new RawSectionMetadata("SNIS", "SecureDnsTemplate.PA.txt"), "Snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "SecureDnsTemplate.PA.txt"), "Patterns");
                Routes = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.PA.txt"), "Routes");
                Ssl = new RawSection(new RawSectionMetadata("SSL", "SecureDnsTemplate.PA.txt"), "Ssl");
                
                // The element order matches the order of field assignment above, Template through
                // Ssl.
                Sections = new RawSection[] {
                        Template,
                        Snis,
                        Patterns,
                        Routes,
                        Ssl,
                        };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                        ["Metadata"] = Template,
                        ["SNIS"] = Snis,
                        ["Patterns"] = Patterns,
                        ["Metadata"] = Routes,
                        ["SSL"] = Ssl,
                        };
            }

            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
        
        /// <summary>
        /// Same layout as PA, bound to SecureDnsTemplate.PE.txt.
        /// </summary>
        public static class PE {

            static PE() {
                Template = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.PE.txt"), "Template");
                Snis = new RawSection(new RawSectionMetadata("SNIS", "SecureDnsTemplate.PE.txt"), "Snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "SecureDnsTemplate.PE.txt"), "Patterns");
                Routes = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.PE.txt"), "Routes");
                Ssl = new RawSection(new RawSectionMetadata("SSL", "SecureDnsTemplate.PE.txt"), "Ssl");
                
                Sections = new RawSection[] {
                        Template,
                        Snis,
                        Patterns,
                        Routes,
                        Ssl,
                        };

                // As in the other classes, a lookup for "Template" or "Routes" by those names
                // throws. Only the metadata keys are stored.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                        ["Metadata"] = Template,
                        ["SNIS"] = Snis,
                        ["Patterns"] = Patterns,
                        ["Metadata"] = Routes,
                        ["SSL"] = Ssl,
                        };
            }

            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
        
        /// <summary>
        /// Same layout as PE, bound to SecureDnsTemplate.PH.txt.
        /// </summary>
        public static class PH {

            static PH() {
                Template = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.PH.txt"), "Template");
                Snis = new RawSection(new RawSectionMetadata("SNIS", "SecureDnsTemplate.PH.txt"), "Snis");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "SecureDnsTemplate.PH.txt"), "Patterns");
                Routes = new RawSection(new RawSectionMetadata("Metadata", "SecureDnsTemplate.PH.txt"), "Routes");
                Ssl = new RawSection(new RawSectionMetadata("SSL", "SecureDnsTemplate.PH.txt"), "Ssl");
                
                // Five entries in the fixed Template, Snis, Patterns, Routes, Ssl order, the same
                // as every other class.
                Sections = new RawSection[] {
                        Template,
                        Snis,
                        Patterns,
                        Routes,
                        Ssl,
                        };

                // The lookup ends with four keys. "Metadata" resolves to Routes, so Template is
                // reached through its field or Sections[0].
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) {
                        ["Metadata"] = Template,
                        ["SNIS"] = Snis,
                        ["Patterns"] = Patterns,
                        ["Metadata"] = Routes,
                        ["SSL"] = Ssl,
                        };
            }

            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
        
        public static partial class PK {

            /// <summary>
            /// Declares the same five section fields as the other classes. Static readonly fields
            /// may be assigned only in a static constructor of this type and otherwise stay null.
            /// </summary>
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            /// <summary>
            /// Same role as the other classes' Sections: one array over the five section fields.
            /// </summary>
            public static readonly RawSection[] Sections;
            /// <summary>
            /// Same role as the other classes' SectionByKey: a lookup from metadata key to section.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
