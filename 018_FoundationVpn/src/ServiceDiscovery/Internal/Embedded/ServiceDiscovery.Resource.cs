/*
 * Builds, for each of several site codes, a fixed set of five raw configuration sections from
 * shared embedded strings, and exposes each set three ways: as named fields, as an ordered array
 * and as a case-insensitive lookup by section key. In every fully initialized class, the Template,
 * Snis, Patterns and Ssl sections come from the same EmbeddedStrings members, and only the Routes
 * section reads a per-class routes string. Each class is static, so its fields are built in
 * declaration order the first time the class is touched. The array and dictionary reuse the
 * section values created just above them rather than building new ones.
 */
namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    using System.Collections.Generic;
    using System;


    internal static partial class ServiceDiscoveryResource
    {
        public static partial class USDEN
        {
        }

        /// <summary>
        /// USHOU sets the layout the other fully initialized classes copy: five RawSection fields,
        /// then Sections, then SectionByKey. To add a section, declare its field above Sections and
        /// add it to both the array and the dictionary. Otherwise iterating Sections and looking up
        /// by key would see different sets.
        /// </summary>
        public static class USHOU
        {
            /// <summary>
            /// Each RawSection pairs metadata (a key and an info string) with content. This
            /// Template uses the same three EmbeddedStrings members as every other class's
            /// Template, so changing those strings changes the template for all sites at once.
            /// </summary>
            public static readonly RawSection Template = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.TemplateKey,
                    EmbeddedStrings.TemplateInfo),
                EmbeddedStrings.TemplateContent);
            public static readonly RawSection Snis = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SnisKey,
                    EmbeddedStrings.SnisInfo),
                EmbeddedStrings.SnisContent);
            public static readonly RawSection Patterns = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.PatternsKey,
                    EmbeddedStrings.PatternsInfo),
                EmbeddedStrings.PatternsContent);
            /// <summary>
            /// Routes is the one section where USHOU differs. Its key and info are the shared
            /// routes values, but its content is RoutesContentUsHou, so the common RoutesKey maps
            /// to site-specific content.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.RoutesKey,
                    EmbeddedStrings.RoutesInfo),
                EmbeddedStrings.RoutesContentUsHou);
            public static readonly RawSection Ssl = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SslKey,
                    EmbeddedStrings.SslInfo),
                EmbeddedStrings.SslContent);

            /// <summary>
            /// Static field initializers run top to bottom, so this array must stay below the five
            /// fields it lists. If it were moved above them, it would capture their default values
            /// (null if RawSection is a class). The order is fixed: 0 Template, 1 Snis, 2 Patterns,
            /// 3 Routes, 4 Ssl, so Sections[3] is the same value as Routes.
            /// </summary>
            public static readonly RawSection[] Sections =
            {
                Template,
                Snis,
                Patterns,
                Routes,
                Ssl
            };

            /// <summary>
            /// Keys compare with StringComparer.OrdinalIgnoreCase, so a key that differs from
            /// EmbeddedStrings.SslKey only in letter case still returns Ssl. The initializer uses
            /// the indexer, not Add. If two of the five keys were equal ignoring case, the later
            /// entry would silently replace the earlier one instead of throwing, leaving four
            /// entries. For an absent key, the indexer throws KeyNotFoundException, while
            /// TryGetValue returns false.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(
                StringComparer.OrdinalIgnoreCase)
            {
                [EmbeddedStrings.TemplateKey] = Template,
                [EmbeddedStrings.SnisKey] = Snis,
                [EmbeddedStrings.PatternsKey] = Patterns,
                [EmbeddedStrings.RoutesKey] = Routes,
                [EmbeddedStrings.SslKey] = Ssl
            };
        }

        /// <summary>
        /// USIND repeats the USHOU layout exactly and differs only in its Routes content. Any edit
        /// to the shared sections or to the ordering must be made in every class alike.
        /// </summary>
        public static class USIND
        {
            public static readonly RawSection Template = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.TemplateKey,
                    EmbeddedStrings.TemplateInfo),
                EmbeddedStrings.TemplateContent);
            public static readonly RawSection Snis = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SnisKey,
                    EmbeddedStrings.SnisInfo),
                EmbeddedStrings.SnisContent);
            public static readonly RawSection Patterns = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.PatternsKey,
                    EmbeddedStrings.PatternsInfo),
                EmbeddedStrings.PatternsContent);
            /// <summary>
            /// Only RoutesContentUsInd is specific to USIND; the key and info are the shared routes
            /// values.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.RoutesKey,
                    EmbeddedStrings.RoutesInfo),
                EmbeddedStrings.RoutesContentUsInd);
            public static readonly RawSection Ssl = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SslKey,
                    EmbeddedStrings.SslInfo),
                EmbeddedStrings.SslContent);

            /// <summary>
            /// Same ordering rule as in USHOU: this must follow the field initializers it
            /// references, or it captures unset values.
            /// </summary>
            public static readonly RawSection[] Sections =
            {
                Template,
                Snis,
                Patterns,
                Routes,
                Ssl
            };

            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(
                StringComparer.OrdinalIgnoreCase)
            {
                [EmbeddedStrings.TemplateKey] = Template,
                [EmbeddedStrings.SnisKey] = Snis,
                [EmbeddedStrings.PatternsKey] = Patterns,
                [EmbeddedStrings.RoutesKey] = Routes,
                [EmbeddedStrings.SslKey] = Ssl
            };
        }

        /// <summary>
        /// USMCI follows the same five-section layout; only its Routes content, RoutesContentUsMci,
        /// is its own.
        /// </summary>
        public static class USMCI
        {
            public static readonly RawSection Template = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.TemplateKey,
                    EmbeddedStrings.TemplateInfo),
                EmbeddedStrings.TemplateContent);
            public static readonly RawSection Snis = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SnisKey,
                    EmbeddedStrings.SnisInfo),
                EmbeddedStrings.SnisContent);
            public static readonly RawSection Patterns = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.PatternsKey,
                    EmbeddedStrings.PatternsInfo),
                EmbeddedStrings.PatternsContent);
            public static readonly RawSection Routes = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.RoutesKey,
                    EmbeddedStrings.RoutesInfo),
                EmbeddedStrings.RoutesContentUsMci);
            public static readonly RawSection Ssl = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SslKey,
                    EmbeddedStrings.SslInfo),
                EmbeddedStrings.SslContent);

            /// <summary>
            /// readonly fixes only the array reference, not its elements. Replacing an element
            /// would make Sections disagree with the named field and with SectionByKey for every
            /// later reader of this shared array.
            /// </summary>
            public static readonly RawSection[] Sections =
            {
                Template,
                Snis,
                Patterns,
                Routes,
                Ssl
            };

            /// <summary>
            /// Lookup by any casing of the shared keys. For example,
            /// SectionByKey[EmbeddedStrings.RoutesKey] returns this class's Routes, built on
            /// RoutesContentUsMci, while the other four keys return the same content as in every
            /// other class.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(
                StringComparer.OrdinalIgnoreCase)
            {
                [EmbeddedStrings.TemplateKey] = Template,
                [EmbeddedStrings.SnisKey] = Snis,
                [EmbeddedStrings.PatternsKey] = Patterns,
                [EmbeddedStrings.RoutesKey] = Routes,
                [EmbeddedStrings.SslKey] = Ssl
            };
        }

        /// <summary>
        /// USLAS has the same layout; its only distinct value is the Routes content from
        /// RoutesContentUsLas.
        /// </summary>
        public static class USLAS
        {
            public static readonly RawSection Template = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.TemplateKey,
                    EmbeddedStrings.TemplateInfo),
                EmbeddedStrings.TemplateContent);
            public static readonly RawSection Snis = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SnisKey,
                    EmbeddedStrings.SnisInfo),
                EmbeddedStrings.SnisContent);
            public static readonly RawSection Patterns = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.PatternsKey,
                    EmbeddedStrings.PatternsInfo),
                EmbeddedStrings.PatternsContent);
            /// <summary>
            /// Site-specific routes content under the shared routes key and info.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.RoutesKey,
                    EmbeddedStrings.RoutesInfo),
                EmbeddedStrings.RoutesContentUsLas);
            public static readonly RawSection Ssl = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SslKey,
                    EmbeddedStrings.SslInfo),
                EmbeddedStrings.SslContent);

            public static readonly RawSection[] Sections =
            {
                Template,
                Snis,
                Patterns,
                Routes,
                Ssl
            };

            /// <summary>
            /// The dictionary is a mutable Dictionary exposed as IDictionary, and one instance is
            /// shared by all callers. An Add or Remove through this field changes lookups for every
            /// later reader.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(
                StringComparer.OrdinalIgnoreCase)
            {
                [EmbeddedStrings.TemplateKey] = Template,
                [EmbeddedStrings.SnisKey] = Snis,
                [EmbeddedStrings.PatternsKey] = Patterns,
                [EmbeddedStrings.RoutesKey] = Routes,
                [EmbeddedStrings.SslKey] = Ssl
            };
        }

        /// <summary>
        /// USLAX repeats the layout; only its Routes content, RoutesContentUsLax, differs from the
        /// others.
        /// </summary>
        public static class USLAX
        {
            public static readonly RawSection Template = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.TemplateKey,
                    EmbeddedStrings.TemplateInfo),
                EmbeddedStrings.TemplateContent);
            public static readonly RawSection Snis = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SnisKey,
                    EmbeddedStrings.SnisInfo),
                EmbeddedStrings.SnisContent);
            public static readonly RawSection Patterns = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.PatternsKey,
                    EmbeddedStrings.PatternsInfo),
                EmbeddedStrings.PatternsContent);
            public static readonly RawSection Routes = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.RoutesKey,
                    EmbeddedStrings.RoutesInfo),
                EmbeddedStrings.RoutesContentUsLax);
            public static readonly RawSection Ssl = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SslKey,
                    EmbeddedStrings.SslInfo),
                EmbeddedStrings.SslContent);

            /// <summary>
            /// Must stay after the five fields above. Index 3 is Routes here, as in every other
            /// fully initialized class.
            /// </summary>
            public static readonly RawSection[] Sections =
            {
                Template,
                Snis,
                Patterns,
                Routes,
                Ssl
            };

            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(
                StringComparer.OrdinalIgnoreCase)
            {
                [EmbeddedStrings.TemplateKey] = Template,
                [EmbeddedStrings.SnisKey] = Snis,
                [EmbeddedStrings.PatternsKey] = Patterns,
                [EmbeddedStrings.RoutesKey] = Routes,
                [EmbeddedStrings.SslKey] = Ssl
            };
        }

        /// <summary>
        /// USMIA has the same layout, with Routes drawing on RoutesContentUsMia.
        /// </summary>
        public static class USMIA
        {
            public static readonly RawSection Template = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.TemplateKey,
                    EmbeddedStrings.TemplateInfo),
                EmbeddedStrings.TemplateContent);
            public static readonly RawSection Snis = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SnisKey,
                    EmbeddedStrings.SnisInfo),
                EmbeddedStrings.SnisContent);
            public static readonly RawSection Patterns = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.PatternsKey,
                    EmbeddedStrings.PatternsInfo),
                EmbeddedStrings.PatternsContent);
            /// <summary>
            /// The only per-site content in USMIA; the key and info come from the shared routes
            /// strings.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.RoutesKey,
                    EmbeddedStrings.RoutesInfo),
                EmbeddedStrings.RoutesContentUsMia);
            public static readonly RawSection Ssl = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SslKey,
                    EmbeddedStrings.SslInfo),
                EmbeddedStrings.SslContent);

            public static readonly RawSection[] Sections =
            {
                Template,
                Snis,
                Patterns,
                Routes,
                Ssl
            };

            /// <summary>
            /// Case-insensitive ordinal lookup over the same five keys used by the sibling classes.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(
                StringComparer.OrdinalIgnoreCase)
            {
                [EmbeddedStrings.TemplateKey] = Template,
                [EmbeddedStrings.SnisKey] = Snis,
                [EmbeddedStrings.PatternsKey] = Patterns,
                [EmbeddedStrings.RoutesKey] = Routes,
                [EmbeddedStrings.SslKey] = Ssl
            };
        }

        /// <summary>
        /// USEWR has the same layout, with Routes drawing on RoutesContentUsEwr.
        /// </summary>
        public static class USEWR
        {
            public static readonly RawSection Template = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.TemplateKey,
                    EmbeddedStrings.TemplateInfo),
                EmbeddedStrings.TemplateContent);
            public static readonly RawSection Snis = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SnisKey,
                    EmbeddedStrings.SnisInfo),
                EmbeddedStrings.SnisContent);
            public static readonly RawSection Patterns = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.PatternsKey,
                    EmbeddedStrings.PatternsInfo),
                EmbeddedStrings.PatternsContent);
            /// <summary>
            /// Site-specific routes content; everything else in USEWR matches the other classes.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.RoutesKey,
                    EmbeddedStrings.RoutesInfo),
                EmbeddedStrings.RoutesContentUsEwr);
            public static readonly RawSection Ssl = new RawSection(
                new RawSectionMetadata(
                    EmbeddedStrings.SslKey,
                    EmbeddedStrings.SslInfo),
                EmbeddedStrings.SslContent);

            public static readonly RawSection[] Sections =
            {
                Template,
                Snis,
                Patterns,
                Routes,
                Ssl
            };

            /// <summary>
            /// Built after the five sections, so each entry refers to an already initialized value.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey = new Dictionary<string, RawSection>(
                StringComparer.OrdinalIgnoreCase)
            {
                [EmbeddedStrings.TemplateKey] = Template,
                [EmbeddedStrings.SnisKey] = Snis,
                [EmbeddedStrings.PatternsKey] = Patterns,
                [EmbeddedStrings.RoutesKey] = Routes,
                [EmbeddedStrings.SslKey] = Ssl
            };
        }

        public static partial class USNYC
        {
            /// <summary>
            /// These readonly fields have no initializer here. The language lets only a field
            /// initializer or a static constructor of USNYC assign them, and until then they hold
            /// the type's default value. Whatever assigns them must set the five sections before
            /// Sections and SectionByKey, so those two see filled values.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;

            /// <summary>
            /// For USNYC.Sections[3] to mean Routes as it does in the other classes, this array
            /// needs the same five-entry order.
            /// </summary>
            public static readonly RawSection[] Sections;

            /// <summary>
            /// To match the other classes, this needs StringComparer.OrdinalIgnoreCase. A
            /// Dictionary built without a comparer matches keys case-sensitively.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
