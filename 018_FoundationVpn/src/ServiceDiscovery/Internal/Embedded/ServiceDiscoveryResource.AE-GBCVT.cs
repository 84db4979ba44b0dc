using System;
using System.Collections.Generic;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        /// <summary>
        /// Built-in sections for the AE location. This class has the same five members as GB and
        /// GBCVT. Its Template, Snis, Patterns and Ssl entries use the same metadata and content
        /// strings as those classes; only the Routes content differs. Static field initializers run
        /// in textual order, so Sections and SectionByKey must stay below the five section fields.
        /// If they were moved above them, they would capture null references. Every key in
        /// SectionByKey must equal the key given to that section's RawSectionMetadata. The
        /// dictionary compares keys with OrdinalIgnoreCase, so two keys that differ only by case
        /// would make the initializer throw a duplicate-key ArgumentException. That exception would
        /// surface as a TypeInitializationException the first time the class is used.
        /// </summary>
        public static class AE
        {
            /// <summary>
            ///     Represents the 'Template' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24354)]' encoding.
            /// </remarks>
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24354)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24478)]");
                
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28290)]' encoding.
            /// </remarks>
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28290)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28406)]");
                
            /// <summary>
            ///     Represents the 'Patterns' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29018)]' encoding.
            /// </remarks>
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29018)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29132)]");
            
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(66436)]' encoding.
            /// </remarks>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(66436)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(191952)]");
                
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67628)]' encoding.
            /// </remarks>
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67628)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67742)]");
            
            /// <summary>
            ///     Represents all sections from within the embedded resource, in declaration order.
            /// </summary>
            public static readonly RawSection[] Sections = (new RawSection[] {
                            Template,
                            Snis,
                            Patterns,
                            Routes,
                            Ssl});
                
            /// <summary>
            ///     Represents all sections from within the embedded resource index by their keys.
            /// </summary>
            public static readonly global::System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]", Snis },
                    { "Patterns", Patterns },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]", Routes },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]", Ssl }
                };
        }
        
        /// <summary>
        /// Built-in sections for the GB location. The layout matches AE exactly: five sections,
        /// then Sections in declaration order, then SectionByKey. Template, Snis, Patterns and Ssl
        /// share their metadata and content strings with AE and GBCVT; only the Routes content is
        /// specific to GB. When adding a section, add it in three places: as a field, in Sections
        /// and in SectionByKey. Otherwise iterating by order and looking up by key return different
        /// sets. Keep the two aggregate fields last, because static initializers run in textual
        /// order and an aggregate placed earlier would hold nulls.
        /// </summary>
        public static class GB
        {
            /// <summary>
            ///     Represents the 'Template' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24354)]' encoding.
            /// </remarks>
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24354)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24478)]");
                
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28290)]' encoding.
            /// </remarks>
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28290)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28406)]");
                
            /// <summary>
            ///     Represents the 'Patterns' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29018)]' encoding.
            /// </remarks>
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29018)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29132)]");
            
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(66436)]' encoding.
            /// </remarks>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(66436)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(193048)]");
                
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67628)]' encoding.
            /// </remarks>
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67628)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67742)]");
            
            /// <summary>
            ///     Represents all sections from within the embedded resource, in declaration order.
            /// </summary>
            public static readonly RawSection[] Sections = (new RawSection[] {
                            Template,
                            Snis,
                            Patterns,
                            Routes,
                            Ssl});
                
            /// <summary>
            ///     Represents all sections from within the embedded resource index by their keys.
            /// </summary>
            public static readonly global::System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]", Snis },
                    { "Patterns", Patterns },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]", Routes },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]", Ssl }
                };
        }
        
        /// <summary>
        /// Built-in sections for the GBCVT location. It follows the same layout and ordering rules
        /// as AE and GB. Only the Routes content string differs; the other four sections reuse the
        /// shared metadata and content strings. SectionByKey looks keys up case-insensitively, so
        /// "template" and "Template" find the same entry. A new key must not collide with an
        /// existing key once case is ignored.
        /// </summary>
        public static class GBCVT
        {
            /// <summary>
            ///     Represents the 'Template' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24354)]' encoding.
            /// </remarks>
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("Template", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24354)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(24478)]");
                
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28290)]' encoding.
            /// </remarks>
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28290)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28406)]");
                
            /// <summary>
            ///     Represents the 'Patterns' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29018)]' encoding.
            /// </remarks>
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("Patterns", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29018)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(29132)]");
            
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(66436)]' encoding.
            /// </remarks>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(66436)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(194182)]");
                
            /// <summary>
            ///     Represents the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]' section from within the embedded resource.
            /// </summary>
            /// <remarks>
            ///     The content of this section is encoded with the '[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67628)]' encoding.
            /// </remarks>
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]", "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67628)]"), "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67742)]");
            
            /// <summary>
            ///     Represents all sections from within the embedded resource, in declaration order.
            /// </summary>
            public static readonly RawSection[] Sections = (new RawSection[] {
                            Template,
                            Snis,
                            Patterns,
                            Routes,
                            Ssl});
                
            /// <summary>
            ///     Represents all sections from within the embedded resource index by their keys.
            /// </summary>
            public static readonly global::System.Collections.Generic.IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(28278)]", Snis },
                    { "Patterns", Patterns },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(22212)]", Routes },
                    { "[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(67618)]", Ssl }
                };
        }
    }
}
