/*
 * Builds a fixed table of five named resource sections for each nested class. Each section is a
 * RawSection that pairs a RawSectionMetadata (a lookup key and a ".hydra" file name) with a
 * 64-character hex string. Each static constructor first assigns the five readonly fields, then
 * puts those values into Sections in Template, Snis, Patterns, Routes, Ssl order, and into
 * SectionByKey for lookup by name. The runtime runs a class's static constructor once, before the
 * first access to any of its static members, so callers either see a fully built table or get a
 * TypeInitializationException. In every constructor shown, four sections share one hex string and
 * only Routes differs between classes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        public static partial class LT
        {
            /// <summary>
            /// The attribute only controls JIT inlining. Initialization still happens once, before
            /// the first read of any static member of LT, and an exception thrown here leaves LT
            /// unusable for the rest of the process.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            static LT()
            {
                // Keys and file names do not always match: "Template" maps to
                // "ServiceDiscovery.Template.hydra", and "Ssl" below maps to
                // "SslCertificates.hydra". SectionByKey is indexed by the first argument, the key,
                // never by the file name.
                Template = new RawSection(
                    new RawSectionMetadata(
                        "Template", "ServiceDiscovery.Template.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Snis = new RawSection(
                    new RawSectionMetadata(
                        "Snis", "Snis.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Patterns = new RawSection(
                    new RawSectionMetadata(
                        "Patterns", "Patterns.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // Routes is the only section in LT whose hex string differs from the one shared by
                // the other four. Each sibling class below follows the same pattern and gives its
                // Routes its own string.
                Routes = new RawSection(
                    new RawSectionMetadata(
                        "Routes", "Routes.hydra"),
                    "77af8ad44bb7c749ec2f4029fb6f3252294f6391237f4803c78928de6b32029f");

                Ssl = new RawSection(
                    new RawSectionMetadata(
                        "Ssl", "SslCertificates.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // The array is built after the five assignments because the initializer reads the
                // fields' current values; placed above them, it would capture unassigned defaults.
                // The order here sets the positions callers get: index 0 is Template, index 3 is
                // Routes, index 4 is Ssl.
                Sections = new[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };

                // With OrdinalIgnoreCase, "routes", "ROUTES" and "Routes" all return the Routes
                // entry, and characters are compared without culture rules. The collection
                // initializer calls Add, so two keys that are equal under this comparer, such as
                // "Ssl" and "ssl", would throw ArgumentException and fail the whole type
                // initializer. An unknown key makes the indexer throw KeyNotFoundException, while
                // TryGetValue returns false instead.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }


        /// <summary>
        /// LU has the same five-section layout as LT, and its arguments match LT's except for the
        /// Routes hex string.
        /// </summary>
        public static class LU
        {
            /// <summary>
            /// These readonly static fields can be assigned only inside LU's static constructor, so
            /// ordinary code cannot replace them after type initialization.
            /// </summary>
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            /// <summary>
            /// Sections is filled in Template, Snis, Patterns, Routes, Ssl order, so
            /// Sections.Length is 5 and Sections[3] is Routes.
            /// </summary>
            public static readonly RawSection[] Sections;

            /// <summary>
            /// The field is typed as IDictionary but built as a Dictionary with a case-insensitive
            /// ordinal comparer, so lookups by key ignore letter case.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;

            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            static LU()
            {
                Template = new RawSection(
                    new RawSectionMetadata(
                        "Template", "ServiceDiscovery.Template.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Snis = new RawSection(
                    new RawSectionMetadata(
                        "Snis", "Snis.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Patterns = new RawSection(
                    new RawSectionMetadata(
                        "Patterns", "Patterns.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Routes = new RawSection(
                    new RawSectionMetadata(
                        "Routes", "Routes.hydra"),
                    "f38c32a09f9c26eec4a56f80c2a48ef26f222d5bb01500c1c9c4c8926a89bda8");

                Ssl = new RawSection(
                    new RawSectionMetadata(
                        "Ssl", "SslCertificates.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // This must come after the five assignments; before them, each field still holds
                // its default value, and the array would capture that value.
                Sections = new[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };

                // Each key repeats the first RawSectionMetadata argument of its section. If a key
                // were spelled differently, other than in letter case, its section would still be
                // reachable through Sections but not through SectionByKey.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }

        /// <summary>
        /// LV is another copy of the layout. The section names are written out separately in each
        /// class's fields, Sections and SectionByKey, so adding or renaming a section means
        /// changing all three places in every sibling.
        /// </summary>
        public static class LV
        {
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            /// <summary>
            /// The runtime serializes type initialization, so two threads that touch LV at the same
            /// time see a single run of this constructor rather than two.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            static LV()
            {
                Template = new RawSection(
                    new RawSectionMetadata(
                        "Template", "ServiceDiscovery.Template.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Snis = new RawSection(
                    new RawSectionMetadata(
                        "Snis", "Snis.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Patterns = new RawSection(
                    new RawSectionMetadata(
                        "Patterns", "Patterns.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // LV's Routes string differs from both LT's and LU's, while the other four
                // sections repeat the shared string.
                Routes = new RawSection(
                    new RawSectionMetadata(
                        "Routes", "Routes.hydra"),
                    "e5477ac4436237a14f55b1194e720ec321d78e29e55cd8b0ec2a2e06bfee4106");

                Ssl = new RawSection(
                    new RawSectionMetadata(
                        "Ssl", "SslCertificates.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Sections = new[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }

        /// <summary>
        /// Only the Routes hex string sets ME apart from LT, LU, LV and the classes below;
        /// Template, Snis, Patterns and Ssl repeat the same arguments.
        /// </summary>
        public static class ME
        {
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            static ME()
            {
                Template = new RawSection(
                    new RawSectionMetadata(
                        "Template", "ServiceDiscovery.Template.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Snis = new RawSection(
                    new RawSectionMetadata(
                        "Snis", "Snis.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Patterns = new RawSection(
                    new RawSectionMetadata(
                        "Patterns", "Patterns.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // Reading ME.SectionByKey["ROUTES"] first runs this whole constructor and then
                // returns the value assigned here, because the comparer ignores case.
                Routes = new RawSection(
                    new RawSectionMetadata(
                        "Routes", "Routes.hydra"),
                    "5e5bdb72645b7d8113f9d3e3985229c4b9a4189f3cf96caf7abf5d9633132fa7");

                Ssl = new RawSection(
                    new RawSectionMetadata(
                        "Ssl", "SslCertificates.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Sections = new[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }


        /// <summary>
        /// MC follows the same order of steps: five assignments, then the array, then the
        /// dictionary. Reading MC.Sections first still runs the entire constructor, so the array is
        /// never seen partly filled.
        /// </summary>
        public static class MC
        {
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            static MC()
            {
                Template = new RawSection(
                    new RawSectionMetadata(
                        "Template", "ServiceDiscovery.Template.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Snis = new RawSection(
                    new RawSectionMetadata(
                        "Snis", "Snis.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Patterns = new RawSection(
                    new RawSectionMetadata(
                        "Patterns", "Patterns.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // MC's Routes gets its own hex string, and its other four arguments match every
                // sibling's.
                Routes = new RawSection(
                    new RawSectionMetadata(
                        "Routes", "Routes.hydra"),
                    "8cd3961b004d279257967e02b2225fb83802a2151f9570c4746c3cb9931e8f61");

                Ssl = new RawSection(
                    new RawSectionMetadata(
                        "Ssl", "SslCertificates.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Sections = new[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }


        /// <summary>
        /// MD's array and dictionary list the same five entries, so Sections.Length and
        /// SectionByKey.Count are both 5.
        /// </summary>
        public static class MD
        {
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            static MD()
            {
                Template = new RawSection(
                    new RawSectionMetadata(
                        "Template", "ServiceDiscovery.Template.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Snis = new RawSection(
                    new RawSectionMetadata(
                        "Snis", "Snis.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Patterns = new RawSection(
                    new RawSectionMetadata(
                        "Patterns", "Patterns.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // MD's Routes string is distinct from the Routes strings in the other seven
                // constructors shown.
                Routes = new RawSection(
                    new RawSectionMetadata(
                        "Routes", "Routes.hydra"),
                    "940d4aad5d659ac9cdcfc52c64983c27d12bf8675d8aeb91f5bae30f85dbba10");

                Ssl = new RawSection(
                    new RawSectionMetadata(
                        "Ssl", "SslCertificates.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Sections = new[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }

        /// <summary>
        /// Like its siblings, MT exposes its sections both by position through Sections and by
        /// case-insensitive name through SectionByKey.
        /// </summary>
        public static class MT
        {

            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            /// <summary>
            /// Any exception thrown while building a section here surfaces as a
            /// TypeInitializationException on every later access to MT, not only the first.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            static MT()
            {
                Template = new RawSection(
                    new RawSectionMetadata(
                        "Template", "ServiceDiscovery.Template.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Snis = new RawSection(
                    new RawSectionMetadata(
                        "Snis", "Snis.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Patterns = new RawSection(
                    new RawSectionMetadata(
                        "Patterns", "Patterns.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // MT's Routes string is unique to this class. Editing it changes only what
                // MT.Routes, MT.Sections[3] and MT.SectionByKey["Routes"] hold.
                Routes = new RawSection(
                    new RawSectionMetadata(
                        "Routes", "Routes.hydra"),
                    "05d1be0fd6b7fd276e001c00a278001ed2f855228d2dced75b3cb99514de4d78");

                Ssl = new RawSection(
                    new RawSectionMetadata(
                        "Ssl", "SslCertificates.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Sections = new[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };

                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }

        /// <summary>
        /// MX repeats the shared layout; its entries differ from its siblings' only in the Routes
        /// string.
        /// </summary>
        public static class MX
        {
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;

            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            static MX()
            {
                Template = new RawSection(
                    new RawSectionMetadata(
                        "Template", "ServiceDiscovery.Template.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Snis = new RawSection(
                    new RawSectionMetadata(
                        "Snis", "Snis.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Patterns = new RawSection(
                    new RawSectionMetadata(
                        "Patterns", "Patterns.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                // MX's Routes hex string, like every sibling's, appears nowhere else in the
                // document.
                Routes = new RawSection(
                    new RawSectionMetadata(
                        "Routes", "Routes.hydra"),
                    "7103d52403aaab4f1304e9a314d25a2d54366cf9d09f92d02d5b3cdfb71b280c");

                Ssl = new RawSection(
                    new RawSectionMetadata(
                        "Ssl", "SslCertificates.hydra"),
                    "077f99f90b67f05f0add625e77af196bdd46b5fe81c25a3b2fd51e3ccb72cdf5");

                Sections = new[]
                {
                    Template,
                    Snis,
                    Patterns,
                    Routes,
                    Ssl,
                };

                // Five distinct keys under OrdinalIgnoreCase mean this initializer adds all five
                // entries without a duplicate-key exception.
                SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Template", Template },
                    { "Snis", Snis },
                    { "Patterns", Patterns },
                    { "Routes", Routes },
                    { "Ssl", Ssl },
                };
            }
        }


        public static partial class MY
        {
            /// <summary>
            /// MY is partial, and these readonly fields can be assigned only in a static
            /// constructor or field initializer of MY. Any field never assigned keeps its default
            /// value.
            /// </summary>
            public static readonly RawSection Template;

            public static readonly RawSection Snis;

            public static readonly RawSection Patterns;

            public static readonly RawSection Routes;

            public static readonly RawSection Ssl;

            /// <summary>
            /// In every sibling, Sections is built from the five fields above it, so it depends on
            /// them being assigned first.
            /// </summary>
            public static readonly RawSection[] Sections;

            /// <summary>
            /// It is declared as IDictionary, like the siblings' SectionByKey, so code written
            /// against one class's SectionByKey also compiles against MY's.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
