/*
 * Builds, for each of several nested classes, five fixed RawSection entries, each pairing a
 * two-string RawSectionMetadata with a marker text. Each class exposes those entries both as an
 * ordered array and as a case-insensitive lookup keyed by the metadata's first string. Each class
 * that builds them uses identical metadata and identical markers except for Routes, whose marker
 * is a map directive on $ssl_preread_server_name with a result variable that varies per class. CN
 * builds its entries in an explicit static constructor, most classes use field initializers, and
 * EC only declares its readonly fields here.
 */
namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal static partial class ServiceDiscoveryResource
    {
        public static partial class CN
        {
            /// <summary>
            /// Because CN has an explicit static constructor, it is not marked beforefieldinit, so
            /// these assignments run once, just before the first access to a CN member, rather than
            /// at an earlier time the runtime may choose. NoInlining also asks the JIT not to
            /// inline this method.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static CN()
            {
                // Template's marker is the word install. The five metadata pairs assigned here are
                // character-for-character identical to those in each sibling class that builds its
                // own, so a given key names the same slot in every class.
                Template = new RawSection(new RawSectionMetadata("\u0067\u006c\u0053\u006f", "\u0066\u0070\u005c\u0069\u0046\u0071\u0056\u0049\u0052\u006f"), "install");
                Snis = new RawSection(new RawSectionMetadata("\u0077\u0061\u005f\u0054", "\u006d\u0057\u0046\u0053\u00d0\u0090\u0068\u006f"), "server_name");
                Patterns = new RawSection(new RawSectionMetadata("\u0040\u0076\u0068\u0073", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052"), "map $ssl_preread_server_name $service");
                // Routes is the only section whose marker changes between classes. Here it is the
                // map directive producing $val_uri_split, while CO and KH use $valid_subdomain, CR
                // uses $exists, HR $parsed_split, CZ $service_exists, DK $container_used and EE
                // $auto_matched_ip.
                Routes = new RawSection(new RawSectionMetadata("\u007a\u0046\u0065Ȩ", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052\u005c\u0078\u0069\u0063\u006b"), "map $ssl_preread_server_name $val_uri_split");
                // Ssl's marker is the four-letter text atch rather than a full directive. Its key
                // holds characters outside the basic Latin range, including a surrogate pair,
                // which the ordinal comparer below compares by UTF-16 code unit.
                Ssl = new RawSection(new RawSectionMetadata("下ᇴ𠠠", "\u007b\u006e\u006c\u0076\u006b"), "atch");
                // The array must be built after the five assignments above; if it were built
                // earlier, it would capture null references. Its order of Template, Snis,
                // Patterns, Routes, Ssl is the same in every class.
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };
                // The keys repeat each section's first metadata string and must be kept in step
                // with it. OrdinalIgnoreCase lets a key that differs only in letter case still
                // find the section. Because the initializer uses the indexer, a repeated key would
                // overwrite the earlier entry instead of throwing. Reading a missing key through
                // the indexer throws KeyNotFoundException, while TryGetValue returns false.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["\u0067\u006c\u0053\u006f"] = Template,
                    ["\u0077\u0061\u005f\u0054"] = Snis,
                    ["\u0040\u0076\u0068\u0073"] = Patterns,
                    ["\u007a\u0046\u0065Ȩ"] = Routes,
                    ["下ᇴ𠠠"] = Ssl,
                };
            }
        }

        /// <summary>
        /// CO builds the same five sections with static field initializers, which run in textual
        /// order before any of its fields is read. Its Routes marker ends in $valid_subdomain.
        /// </summary>
        public static class CO
        {
            /// <summary>
            /// Each field gets its own new RawSection, so sections in different classes are
            /// distinct objects even when built from equal strings.
            /// </summary>
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("\u0067\u006c\u0053\u006f", "\u0066\u0070\u005c\u0069\u0046\u0071\u0056\u0049\u0052\u006f"), "install");

            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("\u0077\u0061\u005f\u0054", "\u006d\u0057\u0046\u0053\u00d0\u0090\u0068\u006f"), "server_name");

            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("\u0040\u0076\u0068\u0073", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052"), "map $ssl_preread_server_name $service");

            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("\u007a\u0046\u0065Ȩ", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052\u005c\u0078\u0069\u0063\u006b"), "map $ssl_preread_server_name $valid_subdomain");

            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("下ᇴ𠠠", "\u007b\u006e\u006c\u0076\u006b"), "atch");

            /// <summary>
            /// This line comes after the five fields it lists because field initializers run top to
            /// bottom; moving it above them would fill the array with nulls.
            /// </summary>
            public static readonly RawSection[] Sections = { Template, Snis, Patterns, Routes, Ssl };

            /// <summary>
            /// Like the other lookups, it holds the same instances as Sections, so a section
            /// fetched by key is the very object found in the array.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
            {
                ["\u0067\u006c\u0053\u006f"] = Template,
                ["\u0077\u0061\u005f\u0054"] = Snis,
                ["\u0040\u0076\u0068\u0073"] = Patterns,
                ["\u007a\u0046\u0065Ȩ"] = Routes,
                ["下ᇴ𠠠"] = Ssl,
            };
        }

        /// <summary>
        /// CR has the same layout as CO; only its Routes marker differs.
        /// </summary>
        public static class CR
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("\u0067\u006c\u0053\u006f", "\u0066\u0070\u005c\u0069\u0046\u0071\u0056\u0049\u0052\u006f"), "install");

            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("\u0077\u0061\u005f\u0054", "\u006d\u0057\u0046\u0053\u00d0\u0090\u0068\u006f"), "server_name");

            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("\u0040\u0076\u0068\u0073", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052"), "map $ssl_preread_server_name $service");

            /// <summary>
            /// Of the five markers, this is the only one that differs from CO; here the directive
            /// ends in $exists.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("\u007a\u0046\u0065Ȩ", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052\u005c\u0078\u0069\u0063\u006b"), "map $ssl_preread_server_name $exists");

            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("下ᇴ𠠠", "\u007b\u006e\u006c\u0076\u006b"), "atch");

            public static readonly RawSection[] Sections = { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
            {
                ["\u0067\u006c\u0053\u006f"] = Template,
                ["\u0077\u0061\u005f\u0054"] = Snis,
                ["\u0040\u0076\u0068\u0073"] = Patterns,
                ["\u007a\u0046\u0065Ȩ"] = Routes,
                ["下ᇴ𠠠"] = Ssl,
            };
        }

        /// <summary>
        /// HR has the same layout as CO, with a Routes marker ending in $parsed_split.
        /// </summary>
        public static class HR
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("\u0067\u006c\u0053\u006f", "\u0066\u0070\u005c\u0069\u0046\u0071\u0056\u0049\u0052\u006f"), "install");

            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("\u0077\u0061\u005f\u0054", "\u006d\u0057\u0046\u0053\u00d0\u0090\u0068\u006f"), "server_name");

            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("\u0040\u0076\u0068\u0073", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052"), "map $ssl_preread_server_name $service");

            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("\u007a\u0046\u0065Ȩ", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052\u005c\u0078\u0069\u0063\u006b"), "map $ssl_preread_server_name $parsed_split");

            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("下ᇴ𠠠", "\u007b\u006e\u006c\u0076\u006b"), "atch");

            public static readonly RawSection[] Sections = { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
            {
                ["\u0067\u006c\u0053\u006f"] = Template,
                ["\u0077\u0061\u005f\u0054"] = Snis,
                ["\u0040\u0076\u0068\u0073"] = Patterns,
                ["\u007a\u0046\u0065Ȩ"] = Routes,
                ["下ᇴ𠠠"] = Ssl,
            };
        }

        /// <summary>
        /// KH matches CO exactly, including the $valid_subdomain Routes marker, so the two classes
        /// hold equal contents in separate instances.
        /// </summary>
        public static class KH
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("\u0067\u006c\u0053\u006f", "\u0066\u0070\u005c\u0069\u0046\u0071\u0056\u0049\u0052\u006f"), "install");

            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("\u0077\u0061\u005f\u0054", "\u006d\u0057\u0046\u0053\u00d0\u0090\u0068\u006f"), "server_name");

            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("\u0040\u0076\u0068\u0073", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052"), "map $ssl_preread_server_name $service");

            /// <summary>
            /// This marker is identical to CO's Routes marker, unlike those of the other classes.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("\u007a\u0046\u0065Ȩ", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052\u005c\u0078\u0069\u0063\u006b"), "map $ssl_preread_server_name $valid_subdomain");

            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("下ᇴ𠠠", "\u007b\u006e\u006c\u0076\u006b"), "atch");

            public static readonly RawSection[] Sections = { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
            {
                ["\u0067\u006c\u0053\u006f"] = Template,
                ["\u0077\u0061\u005f\u0054"] = Snis,
                ["\u0040\u0076\u0068\u0073"] = Patterns,
                ["\u007a\u0046\u0065Ȩ"] = Routes,
                ["下ᇴ𠠠"] = Ssl,
            };
        }

        /// <summary>
        /// CZ has the same layout as CO, with a Routes marker ending in $service_exists.
        /// </summary>
        public static class CZ
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("\u0067\u006c\u0053\u006f", "\u0066\u0070\u005c\u0069\u0046\u0071\u0056\u0049\u0052\u006f"), "install");

            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("\u0077\u0061\u005f\u0054", "\u006d\u0057\u0046\u0053\u00d0\u0090\u0068\u006f"), "server_name");

            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("\u0040\u0076\u0068\u0073", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052"), "map $ssl_preread_server_name $service");

            /// <summary>
            /// This is the only line in CZ that differs from its siblings.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("\u007a\u0046\u0065Ȩ", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052\u005c\u0078\u0069\u0063\u006b"), "map $ssl_preread_server_name $service_exists");

            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("下ᇴ𠠠", "\u007b\u006e\u006c\u0076\u006b"), "atch");

            public static readonly RawSection[] Sections = { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
            {
                ["\u0067\u006c\u0053\u006f"] = Template,
                ["\u0077\u0061\u005f\u0054"] = Snis,
                ["\u0040\u0076\u0068\u0073"] = Patterns,
                ["\u007a\u0046\u0065Ȩ"] = Routes,
                ["下ᇴ𠠠"] = Ssl,
            };
        }

        /// <summary>
        /// DK has the same layout as CO, with a Routes marker ending in $container_used.
        /// </summary>
        public static class DK
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("\u0067\u006c\u0053\u006f", "\u0066\u0070\u005c\u0069\u0046\u0071\u0056\u0049\u0052\u006f"), "install");

            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("\u0077\u0061\u005f\u0054", "\u006d\u0057\u0046\u0053\u00d0\u0090\u0068\u006f"), "server_name");

            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("\u0040\u0076\u0068\u0073", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052"), "map $ssl_preread_server_name $service");

            /// <summary>
            /// This is the only line in DK that differs from its siblings.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("\u007a\u0046\u0065Ȩ", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052\u005c\u0078\u0069\u0063\u006b"), "map $ssl_preread_server_name $container_used");

            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("下ᇴ𠠠", "\u007b\u006e\u006c\u0076\u006b"), "atch");

            public static readonly RawSection[] Sections = { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
            {
                ["\u0067\u006c\u0053\u006f"] = Template,
                ["\u0077\u0061\u005f\u0054"] = Snis,
                ["\u0040\u0076\u0068\u0073"] = Patterns,
                ["\u007a\u0046\u0065Ȩ"] = Routes,
                ["下ᇴ𠠠"] = Ssl,
            };
        }

        /// <summary>
        /// EE has the same layout as CO, with a Routes marker ending in $auto_matched_ip.
        /// </summary>
        public static class EE
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata("\u0067\u006c\u0053\u006f", "\u0066\u0070\u005c\u0069\u0046\u0071\u0056\u0049\u0052\u006f"), "install");

            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata("\u0077\u0061\u005f\u0054", "\u006d\u0057\u0046\u0053\u00d0\u0090\u0068\u006f"), "server_name");

            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata("\u0040\u0076\u0068\u0073", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052"), "map $ssl_preread_server_name $service");

            /// <summary>
            /// This is the only line in EE that differs from its siblings.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata("\u007a\u0046\u0065Ȩ", "\u0074\u0062\u006c\u005c\u006f\u0069\u0079\u0056\u0052\u005c\u0078\u0069\u0063\u006b"), "map $ssl_preread_server_name $auto_matched_ip");

            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata("下ᇴ𠠠", "\u007b\u006e\u006c\u0076\u006b"), "atch");

            public static readonly RawSection[] Sections = { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
            {
                ["\u0067\u006c\u0053\u006f"] = Template,
                ["\u0077\u0061\u005f\u0054"] = Snis,
                ["\u0040\u0076\u0068\u0073"] = Patterns,
                ["\u007a\u0046\u0065Ȩ"] = Routes,
                ["下ᇴ𠠠"] = Ssl,
            };
        }

        public static partial class EC
        {
            /// <summary>
            /// These fields are declared readonly with no initializer, so each stays null until a
            /// static constructor of EC assigns it; readonly forbids assigning them anywhere else.
            /// </summary>
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            /// <summary>
            /// As in the other classes, this array must be assigned after the five sections so it
            /// refers to the assigned instances rather than null.
            /// </summary>
            public static readonly RawSection[] Sections;

            /// <summary>
            /// It is typed as IDictionary like its siblings; whether its lookups ignore case
            /// depends on the comparer given to the dictionary assigned to it.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
