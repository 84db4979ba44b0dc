/*
 * Builds, per nested static class, a fixed set of five RawSection objects and two ways to reach
 * them: a positional array and a case-insensitive dictionary keyed by section name. Each section
 * pairs a RawSectionMetadata (a SectionKeyConstants key plus a Meta_ constant) with a Data_
 * constant from ServiceDiscoveryResourceConstants. Across the classes, the Template, Snis,
 * Patterns and Ssl sections are built from the same constants, and only the Routes data constant
 * differs. Each class fills its fields in its own static constructor, which the runtime runs once,
 * before that class's first static member is read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        public static partial class EC
        {
            /// <summary>
            /// The explicit static constructor keeps EC from being marked beforefieldinit, so the
            /// sections are built exactly when an EC member is first touched. The same holds for
            /// every class below.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static EC()
            {
                // Each call creates a new RawSection, so EC.Template and EG.Template are separate
                // objects even though both come from Meta_ApiTemplates and Data_ApiTemplates.
                // Compare sections by key or content, not by reference, across classes.
                Template = new RawSection(new RawSectionMetadata(SectionKeyConstants.ApiTemplates, ServiceDiscoveryResourceConstants.Meta_ApiTemplates), ServiceDiscoveryResourceConstants.Data_ApiTemplates);
                Snis = new RawSection(new RawSectionMetadata(SectionKeyConstants.Snis, ServiceDiscoveryResourceConstants.Meta_Snis), ServiceDiscoveryResourceConstants.Data_Snis);
                Patterns = new RawSection(new RawSectionMetadata(SectionKeyConstants.Patterns, ServiceDiscoveryResourceConstants.Meta_Patterns), ServiceDiscoveryResourceConstants.Data_Patterns);
                Routes = new RawSection(new RawSectionMetadata(SectionKeyConstants.Routes, ServiceDiscoveryResourceConstants.Meta_Routes), ServiceDiscoveryResourceConstants.Data_Routes);
                Ssl = new RawSection(new RawSectionMetadata(SectionKeyConstants.Ssl, ServiceDiscoveryResourceConstants.Meta_Ssl), ServiceDiscoveryResourceConstants.Data_Ssl);
                // The array is filled only after the five fields are assigned. Built any earlier,
                // it would capture null entries. Callers that walk Sections get the order
                // Template, Snis, Patterns, Routes, Ssl.
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                // Index-style initializers call the dictionary's setter, not Add. If two
                // SectionKeyConstants values ever matched when case is ignored, the later entry
                // would silently replace the earlier one instead of throwing. Lookups such as
                // "SNIS" and "snis" reach the same entry.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [SectionKeyConstants.ApiTemplates] = Template,
                    [SectionKeyConstants.Snis] = Snis,
                    [SectionKeyConstants.Patterns] = Patterns,
                    [SectionKeyConstants.Routes] = Routes,
                    [SectionKeyConstants.Ssl] = Ssl,
                };
            }
        }

        /// <summary>
        /// Has the same shape and build order as EC. The one difference is that Routes is read from
        /// Data_Routes_2.
        /// </summary>
        public static class EG
        {
            /// <summary>
            /// Holds the section keyed by SectionKeyConstants.ApiTemplates, not a key named
            /// Template. The field name and the dictionary key differ, so look it up through
            /// SectionByKey with the constant.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            /// <summary>
            /// Holds the same five objects as the single fields, so both ways of reaching a section
            /// yield the same instance within one class.
            /// </summary>
            public static readonly RawSection[] Sections;

            /// <summary>
            /// Typed as IDictionary, but the object behind it is a Dictionary built with
            /// StringComparer.OrdinalIgnoreCase. Keys are compared ordinally with case ignored,
            /// with no culture rules. A key that was never added throws KeyNotFoundException
            /// through the indexer, so use TryGetValue for unknown names.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;

            /// <summary>
            /// All readonly fields of EG are set here, the only place the language allows them to
            /// be assigned after declaration.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static EG()
            {
                // Reuses the shared ApiTemplates metadata and data. Editing those constants
                // changes the Template section in every class at once.
                Template = new RawSection(new RawSectionMetadata(SectionKeyConstants.ApiTemplates, ServiceDiscoveryResourceConstants.Meta_ApiTemplates), ServiceDiscoveryResourceConstants.Data_ApiTemplates);
                Snis = new RawSection(new RawSectionMetadata(SectionKeyConstants.Snis, ServiceDiscoveryResourceConstants.Meta_Snis), ServiceDiscoveryResourceConstants.Data_Snis);
                Patterns = new RawSection(new RawSectionMetadata(SectionKeyConstants.Patterns, ServiceDiscoveryResourceConstants.Meta_Patterns), ServiceDiscoveryResourceConstants.Data_Patterns);
                // The Routes section is the only one that varies by class. Here it pairs the
                // common Meta_Routes metadata with Data_Routes_2, so EG.Routes and EC.Routes share
                // a key but carry different data.
                Routes = new RawSection(new RawSectionMetadata(SectionKeyConstants.Routes, ServiceDiscoveryResourceConstants.Meta_Routes), ServiceDiscoveryResourceConstants.Data_Routes_2);
                Ssl = new RawSection(new RawSectionMetadata(SectionKeyConstants.Ssl, ServiceDiscoveryResourceConstants.Meta_Ssl), ServiceDiscoveryResourceConstants.Data_Ssl);
                // Must stay after the five assignments, for the same reason as in EC.
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                // Mirrors the five fields, one entry per SectionKeyConstants key, so
                // SectionByKey.Count is five unless keys collide when case is ignored.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [SectionKeyConstants.ApiTemplates] = Template,
                    [SectionKeyConstants.Snis] = Snis,
                    [SectionKeyConstants.Patterns] = Patterns,
                    [SectionKeyConstants.Routes] = Routes,
                    [SectionKeyConstants.Ssl] = Ssl,
                };
            }
        }

        /// <summary>
        /// Built like EC, with Routes taken from Data_Routes_4.
        /// </summary>
        public static class FI
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static FI()
            {
                Template = new RawSection(new RawSectionMetadata(SectionKeyConstants.ApiTemplates, ServiceDiscoveryResourceConstants.Meta_ApiTemplates), ServiceDiscoveryResourceConstants.Data_ApiTemplates);
                Snis = new RawSection(new RawSectionMetadata(SectionKeyConstants.Snis, ServiceDiscoveryResourceConstants.Meta_Snis), ServiceDiscoveryResourceConstants.Data_Snis);
                Patterns = new RawSection(new RawSectionMetadata(SectionKeyConstants.Patterns, ServiceDiscoveryResourceConstants.Meta_Patterns), ServiceDiscoveryResourceConstants.Data_Patterns);
                // Data_Routes_4 is paired with the common Meta_Routes, so FI.Routes reports the
                // same key as the other Routes sections.
                Routes = new RawSection(new RawSectionMetadata(SectionKeyConstants.Routes, ServiceDiscoveryResourceConstants.Meta_Routes), ServiceDiscoveryResourceConstants.Data_Routes_4);
                Ssl = new RawSection(new RawSectionMetadata(SectionKeyConstants.Ssl, ServiceDiscoveryResourceConstants.Meta_Ssl), ServiceDiscoveryResourceConstants.Data_Ssl);
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [SectionKeyConstants.ApiTemplates] = Template,
                    [SectionKeyConstants.Snis] = Snis,
                    [SectionKeyConstants.Patterns] = Patterns,
                    [SectionKeyConstants.Routes] = Routes,
                    [SectionKeyConstants.Ssl] = Ssl,
                };
            }
        }

        /// <summary>
        /// Built like EC, with Routes taken from Data_Routes_5.
        /// </summary>
        public static class FR
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static FR()
            {
                Template = new RawSection(new RawSectionMetadata(SectionKeyConstants.ApiTemplates, ServiceDiscoveryResourceConstants.Meta_ApiTemplates), ServiceDiscoveryResourceConstants.Data_ApiTemplates);
                Snis = new RawSection(new RawSectionMetadata(SectionKeyConstants.Snis, ServiceDiscoveryResourceConstants.Meta_Snis), ServiceDiscoveryResourceConstants.Data_Snis);
                Patterns = new RawSection(new RawSectionMetadata(SectionKeyConstants.Patterns, ServiceDiscoveryResourceConstants.Meta_Patterns), ServiceDiscoveryResourceConstants.Data_Patterns);
                // The only line in FR whose data differs from the other classes.
                Routes = new RawSection(new RawSectionMetadata(SectionKeyConstants.Routes, ServiceDiscoveryResourceConstants.Meta_Routes), ServiceDiscoveryResourceConstants.Data_Routes_5);
                Ssl = new RawSection(new RawSectionMetadata(SectionKeyConstants.Ssl, ServiceDiscoveryResourceConstants.Meta_Ssl), ServiceDiscoveryResourceConstants.Data_Ssl);
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [SectionKeyConstants.ApiTemplates] = Template,
                    [SectionKeyConstants.Snis] = Snis,
                    [SectionKeyConstants.Patterns] = Patterns,
                    [SectionKeyConstants.Routes] = Routes,
                    [SectionKeyConstants.Ssl] = Ssl,
                };
            }
        }

        /// <summary>
        /// Built like EC, with Routes taken from Data_Routes_6.
        /// </summary>
        public static class FRPAR
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static FRPAR()
            {
                Template = new RawSection(new RawSectionMetadata(SectionKeyConstants.ApiTemplates, ServiceDiscoveryResourceConstants.Meta_ApiTemplates), ServiceDiscoveryResourceConstants.Data_ApiTemplates);
                Snis = new RawSection(new RawSectionMetadata(SectionKeyConstants.Snis, ServiceDiscoveryResourceConstants.Meta_Snis), ServiceDiscoveryResourceConstants.Data_Snis);
                Patterns = new RawSection(new RawSectionMetadata(SectionKeyConstants.Patterns, ServiceDiscoveryResourceConstants.Meta_Patterns), ServiceDiscoveryResourceConstants.Data_Patterns);
                // FRPAR.Routes draws on Data_Routes_6. Its other four sections match FR's content
                // but are separate instances.
                Routes = new RawSection(new RawSectionMetadata(SectionKeyConstants.Routes, ServiceDiscoveryResourceConstants.Meta_Routes), ServiceDiscoveryResourceConstants.Data_Routes_6);
                Ssl = new RawSection(new RawSectionMetadata(SectionKeyConstants.Ssl, ServiceDiscoveryResourceConstants.Meta_Ssl), ServiceDiscoveryResourceConstants.Data_Ssl);
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [SectionKeyConstants.ApiTemplates] = Template,
                    [SectionKeyConstants.Snis] = Snis,
                    [SectionKeyConstants.Patterns] = Patterns,
                    [SectionKeyConstants.Routes] = Routes,
                    [SectionKeyConstants.Ssl] = Ssl,
                };
            }
        }

        /// <summary>
        /// Built like EC, with Routes taken from Data_Routes_7.
        /// </summary>
        public static class GE
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static GE()
            {
                Template = new RawSection(new RawSectionMetadata(SectionKeyConstants.ApiTemplates, ServiceDiscoveryResourceConstants.Meta_ApiTemplates), ServiceDiscoveryResourceConstants.Data_ApiTemplates);
                Snis = new RawSection(new RawSectionMetadata(SectionKeyConstants.Snis, ServiceDiscoveryResourceConstants.Meta_Snis), ServiceDiscoveryResourceConstants.Data_Snis);
                Patterns = new RawSection(new RawSectionMetadata(SectionKeyConstants.Patterns, ServiceDiscoveryResourceConstants.Meta_Patterns), ServiceDiscoveryResourceConstants.Data_Patterns);
                // Uses Data_Routes_7 with the common Routes metadata.
                Routes = new RawSection(new RawSectionMetadata(SectionKeyConstants.Routes, ServiceDiscoveryResourceConstants.Meta_Routes), ServiceDiscoveryResourceConstants.Data_Routes_7);
                Ssl = new RawSection(new RawSectionMetadata(SectionKeyConstants.Ssl, ServiceDiscoveryResourceConstants.Meta_Ssl), ServiceDiscoveryResourceConstants.Data_Ssl);
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [SectionKeyConstants.ApiTemplates] = Template,
                    [SectionKeyConstants.Snis] = Snis,
                    [SectionKeyConstants.Patterns] = Patterns,
                    [SectionKeyConstants.Routes] = Routes,
                    [SectionKeyConstants.Ssl] = Ssl,
                };
            }
        }

        /// <summary>
        /// Built like EC, with Routes taken from Data_Routes_8.
        /// </summary>
        public static class GR
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static GR()
            {
                Template = new RawSection(new RawSectionMetadata(SectionKeyConstants.ApiTemplates, ServiceDiscoveryResourceConstants.Meta_ApiTemplates), ServiceDiscoveryResourceConstants.Data_ApiTemplates);
                Snis = new RawSection(new RawSectionMetadata(SectionKeyConstants.Snis, ServiceDiscoveryResourceConstants.Meta_Snis), ServiceDiscoveryResourceConstants.Data_Snis);
                Patterns = new RawSection(new RawSectionMetadata(SectionKeyConstants.Patterns, ServiceDiscoveryResourceConstants.Meta_Patterns), ServiceDiscoveryResourceConstants.Data_Patterns);
                // Uses Data_Routes_8 with the common Routes metadata.
                Routes = new RawSection(new RawSectionMetadata(SectionKeyConstants.Routes, ServiceDiscoveryResourceConstants.Meta_Routes), ServiceDiscoveryResourceConstants.Data_Routes_8);
                Ssl = new RawSection(new RawSectionMetadata(SectionKeyConstants.Ssl, ServiceDiscoveryResourceConstants.Meta_Ssl), ServiceDiscoveryResourceConstants.Data_Ssl);
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [SectionKeyConstants.ApiTemplates] = Template,
                    [SectionKeyConstants.Snis] = Snis,
                    [SectionKeyConstants.Patterns] = Patterns,
                    [SectionKeyConstants.Routes] = Routes,
                    [SectionKeyConstants.Ssl] = Ssl,
                };
            }
        }

        /// <summary>
        /// Built like EC, with Routes taken from Data_Routes_9.
        /// </summary>
        public static class DE
        {
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static DE()
            {
                Template = new RawSection(new RawSectionMetadata(SectionKeyConstants.ApiTemplates, ServiceDiscoveryResourceConstants.Meta_ApiTemplates), ServiceDiscoveryResourceConstants.Data_ApiTemplates);
                Snis = new RawSection(new RawSectionMetadata(SectionKeyConstants.Snis, ServiceDiscoveryResourceConstants.Meta_Snis), ServiceDiscoveryResourceConstants.Data_Snis);
                Patterns = new RawSection(new RawSectionMetadata(SectionKeyConstants.Patterns, ServiceDiscoveryResourceConstants.Meta_Patterns), ServiceDiscoveryResourceConstants.Data_Patterns);
                // Uses Data_Routes_9. Across EC, EG, FI, FR, FRPAR, GE, GR and DE, each class
                // draws on a different Routes data constant.
                Routes = new RawSection(new RawSectionMetadata(SectionKeyConstants.Routes, ServiceDiscoveryResourceConstants.Meta_Routes), ServiceDiscoveryResourceConstants.Data_Routes_9);
                Ssl = new RawSection(new RawSectionMetadata(SectionKeyConstants.Ssl, ServiceDiscoveryResourceConstants.Meta_Ssl), ServiceDiscoveryResourceConstants.Data_Ssl);
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    [SectionKeyConstants.ApiTemplates] = Template,
                    [SectionKeyConstants.Snis] = Snis,
                    [SectionKeyConstants.Patterns] = Patterns,
                    [SectionKeyConstants.Routes] = Routes,
                    [SectionKeyConstants.Ssl] = Ssl,
                };
            }
        }

        public static partial class HK
        {
            /// <summary>
            /// HK declares the same five section fields as the other classes. Its constructor is
            /// not among the classes here, so Routes is the field to check when comparing HK with
            /// them.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            /// <summary>
            /// Meant to list the five sections in the order Template, Snis, Patterns, Routes, Ssl,
            /// matching the other classes.
            /// </summary>
            public static readonly RawSection[] Sections;

            /// <summary>
            /// Follows the same contract as the other classes' SectionByKey: an IDictionary whose
            /// key lookups should ignore case.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
