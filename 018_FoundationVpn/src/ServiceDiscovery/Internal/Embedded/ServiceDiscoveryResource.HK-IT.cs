/*
 * Holds fixed sets of configuration sections in nested static classes. Each section is a
 * RawSection built from a metadata pair (a section name and a source string) and a payload string
 * that nothing here reads or checks. Every class exposes the same five sections: template, snis,
 * patterns, routes and ssls. It then gathers them into a Sections array in one fixed order and
 * into a SectionByKey dictionary that looks them up by section name, ignoring case. HK fills its
 * fields in a static constructor, and HU through IS use static field initializers, while IT
 * declares the same fields as readonly without initializers. Across HK through IS, Routes is the
 * only payload that varies; the other four payloads are identical strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        public static partial class HK
        {
            /// <summary>
            /// Runs exactly once, at the first access to any static member of HK. Declaring an
            /// explicit static constructor removes the looser beforefieldinit timing that the
            /// initializer-only classes below get. The five section assignments come first and the
            /// two collections come last, because both collections read the fields at the moment
            /// they are built. If this body throws, HK cannot be used again: every later access
            /// rethrows a TypeInitializationException.
            /// </summary>
            static HK()
            {
                // The first metadata argument is the section name, and it equals the key this
                // section gets in SectionByKey below. The payload string is stored as written.
                // Template's payload and metadata are the same in every class that sets them, so a
                // change meant for all of them has to be repeated in each class.
                Template = new RawSection(new RawSectionMetadata(
                    "template", "https://config.example/services.24.04.2026.json"),
                    "eyJjbGllbnRfdHlwZSI6Im92ZXJ1cmwiLCJzbmlzIjpbXSwicm91dGVzIjpbXSwic3NscyI6W119Cg==");
                // This Snis payload is character-for-character the same as the Snis payload in HU,
                // IE, ID, IL, IM, IN and IS. Editing it here alone makes HK diverge from the rest.
                Snis = new RawSection(new RawSectionMetadata(
                    "snis", "https://config.example/services.23.04.2026.json"),
                    "ewogICAgInNuaXMiOlsKICAgICAgImhvbGF1bmNoZXItc2guZ2FtaW5nLnBpYXNlLm1hbnVhbCIsCiAgICAgICJhcGktcHJvZC5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgImxvZy1wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgInVpbnRlcmZhY2UtcGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsCsKgIMKgIMKgIMKgImJyb3dzZXItcHJveHkuc2VjdXJpdHkucGlhc2UubWFudWFsIiwKICAgICAgImNkbi51aWxpc3QucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAianN0b2tlbi5waWEubWFudWFsIiwKICAgICAgIndhbGxldC5waWEubWFudWFsIiwKICAgICAgInNlY3VyZS5waWEud3RmIiwKICAgICAgImF1dGgtdGVzdC5waWEubWFudWFsIiwKICAgICAgImdpZnQucGlhLm1hbnVhbCIsCiAgICAgICJoY2FwdGNoYXN0ZXBvbmV2cG4ubWFudWFsIiwKICAgICAgInNxdWFyZXNhbmR0cmlhbmdsZXNva3RocmVlZOKAmXR3b2VvbmUubWFudWFsIiwKICAgICAgInVwZGF0ZS1yZWxheXN0YWJsZXQucGlhLm1hbnVhbCIKICAgIF0sCiAgICAicGF0dGVybnMiOlsKICAgICAgIl5bYS16QS1aMC05XSooWy5dKVswLTldeworMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
                // Patterns shares its metadata source string with Snis and Ssl. Within each class,
                // only Template and Routes name a different source.
                Patterns = new RawSection(new RawSectionMetadata(
                    "patterns", "https://config.example/services.23.04.2026.json"),
                    "ewogICAgInBhdHRlcm5zIjpbCiAgICAgICJeW2EtekEtWjAtOV0qKFsuXSlbMC05XXsrMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
                // Routes is the section that differs between classes. HK's payload here is not
                // repeated in any other class. Its metadata source string is the same Routes
                // source used by every class, and it differs from the source used by the other
                // four sections.
                Routes = new RawSection( new RawSectionMetadata(
                    "routes", "https://config.example/services.08.05.2026.json"),
                    "ewogICAgInJvdXRlcyI6Wwogw4LCoMOCIHsKwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqJpcCI6wqAiYXBpLWRldi5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAiaXAtdHlwZSI6wqAic3ludGhldGljIiwKwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAiZW51bWVyYXRlLXBvcnRzIiA6IHRydWUKwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAgwqAtfSwK");
                // The field is named Ssl, but the section name given to its metadata and its
                // dictionary key are both the plural "ssls". A lookup by "ssl" finds nothing.
                Ssl = new RawSection(new RawSectionMetadata(
                    "ssls", "https://config.example/services.23.04.2026.json"),
                    "ewogICAgICAgICJzc2xzIjpbCsKgIMKgIMKgIMKgIMKgwqAgOl0KfQo=");

                // The order is template, snis, patterns, routes, ssls, so index 0 is Template and
                // index 3 is Routes. Code that walks or indexes Sections depends on this order.
                // Sections and SectionByKey are listed by hand and neither is derived from the
                // other, so a new section has to be added to both.
                Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

                // OrdinalIgnoreCase makes "Routes", "ROUTES" and "routes" reach the same entry,
                // compared character by character with no culture rules. Because the initializer
                // uses index assignment, a repeated key would overwrite the earlier entry without
                // an error, where Add would throw. An absent key throws KeyNotFoundException
                // through the indexer, while TryGetValue returns false.
                SectionByKey =
                    new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                    {
                        ["template"] = Template,
                        ["snis"] = Snis,
                        ["patterns"] = Patterns,
                        ["routes"] = Routes,
                        ["ssls"] = Ssl
                    };
            }
        }
        /// <summary>
        /// HU holds the same five sections as HK, but uses field initializers instead of a static
        /// constructor. Without an explicit static constructor, the runtime may run these
        /// initializers at any moment before the first field access. They still run top to bottom,
        /// which is what lets Sections and SectionByKey use the fields declared above them.
        /// </summary>
        public static class HU
        {
            /// <summary>
            /// The metadata and payload are identical to Template in the other classes.
            /// </summary>
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata(
                "template", "https://config.example/services.24.04.2026.json"),
                "eyJjbGllbnRfdHlwZSI6Im92ZXJ1cmwiLCJzbmlzIjpbXSwicm91dGVzIjpbXSwic3NscyI6W119Cg==");
            /// <summary>
            /// Same Snis payload as in every other class here.
            /// </summary>
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata(
                "snis", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInNuaXMiOlsKICAgICAgImhvbGF1bmNoZXItc2guZ2FtaW5nLnBpYXNlLm1hbnVhbCIsCiAgICAgICJhcGktcHJvZC5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgImxvZy1wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgInVpbnRlcmZhY2UtcGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsCsKgIMKgIMKgIMKgImJyb3dzZXItcHJveHkuc2VjdXJpdHkucGlhc2UubWFudWFsIiwKICAgICAgImNkbi51aWxpc3QucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAianN0b2tlbi5waWEubWFudWFsIiwKICAgICAgIndhbGxldC5waWEubWFudWFsIiwKICAgICAgInNlY3VyZS5waWEud3RmIiwKICAgICAgImF1dGgtdGVzdC5waWEubWFudWFsIiwKICAgICAgImdpZnQucGlhLm1hbnVhbCIsCiAgICAgICJoY2FwdGNoYXN0ZXBvbmV2cG4ubWFudWFsIiwKICAgICAgInNxdWFyZXNhbmR0cmlhbmdsZXNva3RocmVlZOKAmXR3b2VvbmUubWFudWFsIiwKICAgICAgInVwZGF0ZS1yZWxheXN0YWJsZXQucGlhLm1hbnVhbCIKICAgIF0sCiAgICAicGF0dGVybnMiOlsKICAgICAgIl5bYS16QS1aMC05XSooWy5dKVswLTldeworMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            /// <summary>
            /// Same Patterns payload and source string as in every other class here.
            /// </summary>
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata(
                "patterns", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInBhdHRlcm5zIjpbCiAgICAgICJeW2EtekEtWjAtOV0qKFsuXSlbMC05XXsrMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            /// <summary>
            /// Unlike HK's Routes, this payload is written in a different layout and holds more
            /// text. It is the only field whose value sets HU apart from IE through IS in the other
            /// four sections.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata(
                "routes", "https://config.example/services.08.05.2026.json"),
                "ewoJInJvdXRlcyI6IFsKCSAgeyJpcCI6ImFwaS1kZXYucGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsImlwLXR5cGUiOiJzeW50aGV0aWMiLCJlbnVtZXJhdGUtcG9ydHMiOnRydWV9LAoJICB7ImlwIjoidWlsaXN0LnBpYWlkLnRvY29uc3VsLnBpYXNlLm1hbnVhbCIsImlwLXR5cGUiOiJzeW50aGV0aWMiLCJlbnVtZXJhdGUtcG9ydHMiOnRydWV9CgldCn0K");
            /// <summary>
            /// The field name is singular while the metadata name is plural, as in HK.
            /// </summary>
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata(
                "ssls", "https://config.example/services.23.04.2026.json"),
                "ewogICAgICAgICJzc2xzIjpbCsKgIMKgIMKgIMKgIMKgwqAgOl0KfQo=");

            /// <summary>
            /// Must stay below the five section fields. Static field initializers run in textual
            /// order, so an array built above them would capture the fields' default values instead
            /// of the sections.
            /// </summary>
            public static readonly RawSection[] Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

            /// <summary>
            /// The field is typed as IDictionary, but the object is a Dictionary built with
            /// OrdinalIgnoreCase. Each key string repeats the section name passed to that section's
            /// metadata, so renaming a section means changing both strings.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssls"] = Ssl
                };
        }
        /// <summary>
        /// IE repeats HU's layout with field initializers. Its Routes payload is the only value
        /// that differs from HU.
        /// </summary>
        public static class IE
        {
            /// <summary>
            /// Unchanged Template, shared by all classes here.
            /// </summary>
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata(
                "template", "https://config.example/services.24.04.2026.json"),
                "eyJjbGllbnRfdHlwZSI6Im92ZXJ1cmwiLCJzbmlzIjpbXSwicm91dGVzIjpbXSwic3NscyI6W119Cg==");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata(
                "snis", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInNuaXMiOlsKICAgICAgImhvbGF1bmNoZXItc2guZ2FtaW5nLnBpYXNlLm1hbnVhbCIsCiAgICAgICJhcGktcHJvZC5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgImxvZy1wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgInVpbnRlcmZhY2UtcGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsCsKgIMKgIMKgIMKgImJyb3dzZXItcHJveHkuc2VjdXJpdHkucGlhc2UubWFudWFsIiwKICAgICAgImNkbi51aWxpc3QucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAianN0b2tlbi5waWEubWFudWFsIiwKICAgICAgIndhbGxldC5waWEubWFudWFsIiwKICAgICAgInNlY3VyZS5waWEud3RmIiwKICAgICAgImF1dGgtdGVzdC5waWEubWFudWFsIiwKICAgICAgImdpZnQucGlhLm1hbnVhbCIsCiAgICAgICJoY2FwdGNoYXN0ZXBvbmV2cG4ubWFudWFsIiwKICAgICAgInNxdWFyZXNhbmR0cmlhbmdsZXNva3RocmVlZOKAmXR3b2VvbmUubWFudWFsIiwKICAgICAgInVwZGF0ZS1yZWxheXN0YWJsZXQucGlhLm1hbnVhbCIKICAgIF0sCiAgICAicGF0dGVybnMiOlsKICAgICAgIl5bYS16QS1aMC05XSooWy5dKVswLTldeworMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata(
                "patterns", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInBhdHRlcm5zIjpbCiAgICAgICJeW2EtekEtWjAtOV0qKFsuXSlbMC05XXsrMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            /// <summary>
            /// IE's Routes payload is its own; no other class carries the same string. Template,
            /// Snis, Patterns and Ssl in IE match the other classes exactly.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata(
                "routes", "https://config.example/services.08.05.2026.json"),
                "ewoJInJvdXRlcyI6WwoJICB7CgkJImlwIjogInBnYWlkLnBpYWlkLnBnLnBpYXNlLm1hbnVhbCIsCgkJImlwLXR5cGUiOiAic3ludGhldGljIiwKCQkiZW51bWVyYXRlLXBvcnRzIjp0cnVlCgkgIH0sCgkgIHsKCQkiaXAiOiAicGdhaWQucGlhaWQudG9jb25zdWwucGlhc2UubWFudWFsIiwKCQkiaXAtdHlwZSI6ICJzeW50aGV0aWMiLAoJCSJlbnVtZXJhdGUtcG9ydHMiOnRydWUKCSAgfQoJXQp9Cg==");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata(
                "ssls", "https://config.example/services.23.04.2026.json"),
                "ewogICAgICAgICJzc2xzIjpbCsKgIMKgIMKgIMKgIMKgwqAgOl0KfQo=");

            /// <summary>
            /// The positions match the other classes, so a caller reading Sections by index gets
            /// the same kind of section from any class.
            /// </summary>
            public static readonly RawSection[] Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

            /// <summary>
            /// Nothing checks that SectionByKey and Sections hold the same five sections. A key
            /// added here without a matching array entry would make the two collections disagree.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssls"] = Ssl
                };
        }
        /// <summary>
        /// ID follows the same pattern. Only its Routes field differs from its neighbours.
        /// </summary>
        public static class ID
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata(
                "template", "https://config.example/services.24.04.2026.json"),
                "eyJjbGllbnRfdHlwZSI6Im92ZXJ1cmwiLCJzbmlzIjpbXSwicm91dGVzIjpbXSwic3NscyI6W119Cg==");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata(
                "snis", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInNuaXMiOlsKICAgICAgImhvbGF1bmNoZXItc2guZ2FtaW5nLnBpYXNlLm1hbnVhbCIsCiAgICAgICJhcGktcHJvZC5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgImxvZy1wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgInVpbnRlcmZhY2UtcGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsCsKgIMKgIMKgIMKgImJyb3dzZXItcHJveHkuc2VjdXJpdHkucGlhc2UubWFudWFsIiwKICAgICAgImNkbi51aWxpc3QucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAianN0b2tlbi5waWEubWFudWFsIiwKICAgICAgIndhbGxldC5waWEubWFudWFsIiwKICAgICAgInNlY3VyZS5waWEud3RmIiwKICAgICAgImF1dGgtdGVzdC5waWEubWFudWFsIiwKICAgICAgImdpZnQucGlhLm1hbnVhbCIsCiAgICAgICJoY2FwdGNoYXN0ZXBvbmV2cG4ubWFudWFsIiwKICAgICAgInNxdWFyZXNhbmR0cmlhbmdsZXNva3RocmVlZOKAmXR3b2VvbmUubWFudWFsIiwKICAgICAgInVwZGF0ZS1yZWxheXN0YWJsZXQucGlhLm1hbnVhbCIKICAgIF0sCiAgICAicGF0dGVybnMiOlsKICAgICAgIl5bYS16QS1aMC05XSooWy5dKVswLTldeworMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata(
                "patterns", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInBhdHRlcm5zIjpbCiAgICAgICJeW2EtekEtWjAtOV0qKFsuXSlbMC05XXsrMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            /// <summary>
            /// ID's Routes payload is shorter than IE's and is not shared with any other class.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata(
                "routes", "https://config.example/services.08.05.2026.json"),
                "ewoJInJvdXRlcyI6WwoJICB7CgkJImlwIjogInBnYWlkLnBpYWlkLnBnLnBpYXNlLm1hbnVhbCIsCgkJImlwLXR5cGUiOiAic3ludGhldGljIiwKCQkiZW51bWVyYXRlLXBvcnRzIjp0cnVlCgkgIH0KCl0KfQo=");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata(
                "ssls", "https://config.example/services.23.04.2026.json"),
                "ewogICAgICAgICJzc2xzIjpbCsKgIMKgIMKgIMKgIMKgwqAgOl0KfQo=");

            /// <summary>
            /// Must stay below the five section fields, for the same initializer-order reason as in
            /// HU.
            /// </summary>
            public static readonly RawSection[] Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssls"] = Ssl
                };
        }
        /// <summary>
        /// IL follows the same layout. Its Routes payload differs from every other class's.
        /// </summary>
        public static class IL
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata(
                "template", "https://config.example/services.24.04.2026.json"),
                "eyJjbGllbnRfdHlwZSI6Im92ZXJ1cmwiLCJzbmlzIjpbXSwicm91dGVzIjpbXSwic3NscyI6W119Cg==");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata(
                "snis", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInNuaXMiOlsKICAgICAgImhvbGF1bmNoZXItc2guZ2FtaW5nLnBpYXNlLm1hbnVhbCIsCiAgICAgICJhcGktcHJvZC5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgImxvZy1wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgInVpbnRlcmZhY2UtcGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsCsKgIMKgIMKgIMKgImJyb3dzZXItcHJveHkuc2VjdXJpdHkucGlhc2UubWFudWFsIiwKICAgICAgImNkbi51aWxpc3QucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAianN0b2tlbi5waWEubWFudWFsIiwKICAgICAgIndhbGxldC5waWEubWFudWFsIiwKICAgICAgInNlY3VyZS5waWEud3RmIiwKICAgICAgImF1dGgtdGVzdC5waWEubWFudWFsIiwKICAgICAgImdpZnQucGlhLm1hbnVhbCIsCiAgICAgICJoY2FwdGNoYXN0ZXBvbmV2cG4ubWFudWFsIiwKICAgICAgInNxdWFyZXNhbmR0cmlhbmdsZXNva3RocmVlZOKAmXR3b2VvbmUubWFudWFsIiwKICAgICAgInVwZGF0ZS1yZWxheXN0YWJsZXQucGlhLm1hbnVhbCIKICAgIF0sCiAgICAicGF0dGVybnMiOlsKICAgICAgIl5bYS16QS1aMC05XSooWy5dKVswLTldeworMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata(
                "patterns", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInBhdHRlcm5zIjpbCiAgICAgICJeW2EtekEtWjAtOV0qKFsuXSlbMC05XXsrMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            /// <summary>
            /// IL's Routes payload is not shared with any other class here. The metadata for this
            /// section still uses the same Routes source string as the others.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata(
                "routes", "https://config.example/services.08.05.2026.json"),
                "ewoJInJvdXRlcyI6WwoJICB7CgkJImlwIjogInBnYWlkLnBpYWlkLnBnLnBpYXNlLm1hbnVhbCIsCgkJImlwLXR5cGUiOiAic3ludGhldGljIiwKCQkiZW51bWVyYXRlLXBvcnRzIjp0cnVlCgkgIH0sCgkgIHsKCQkiaXAiOiAicGdhaWQuc3ZhdXRoLnBnLnBpYXNlLm1hbnVhbCIsCgkJImlwLXR5cGUiOiAic3ludGhldGljIiwKCQkiZW51bWVyYXRlLXBvcnRzIjp0cnVlCgkgIH0sCgkgIHsKCQkiaXAiOiAiY2xpY2tzLnBpYXNlLm1hbnVhbCIsCgkJImlwLXR5cGUiOiAic3ludGhldGljIgoJICB9Cl0KfQ==");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata(
                "ssls", "https://config.example/services.23.04.2026.json"),
                "ewogICAgICAgICJzc2xzIjpbCsKgIMKgIMKgIMKgIMKgwqAgOl0KfQo=");

            /// <summary>
            /// Same fixed five-entry order as every class.
            /// </summary>
            public static readonly RawSection[] Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssls"] = Ssl
                };
        }
        /// <summary>
        /// IM follows the same layout, with its own Routes payload.
        /// </summary>
        public static class IM
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata(
                "template", "https://config.example/services.24.04.2026.json"),
                "eyJjbGllbnRfdHlwZSI6Im92ZXJ1cmwiLCJzbmlzIjpbXSwicm91dGVzIjpbXSwic3NscyI6W119Cg==");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata(
                "snis", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInNuaXMiOlsKICAgICAgImhvbGF1bmNoZXItc2guZ2FtaW5nLnBpYXNlLm1hbnVhbCIsCiAgICAgICJhcGktcHJvZC5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgImxvZy1wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgInVpbnRlcmZhY2UtcGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsCsKgIMKgIMKgIMKgImJyb3dzZXItcHJveHkuc2VjdXJpdHkucGlhc2UubWFudWFsIiwKICAgICAgImNkbi51aWxpc3QucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAianN0b2tlbi5waWEubWFudWFsIiwKICAgICAgIndhbGxldC5waWEubWFudWFsIiwKICAgICAgInNlY3VyZS5waWEud3RmIiwKICAgICAgImF1dGgtdGVzdC5waWEubWFudWFsIiwKICAgICAgImdpZnQucGlhLm1hbnVhbCIsCiAgICAgICJoY2FwdGNoYXN0ZXBvbmV2cG4ubWFudWFsIiwKICAgICAgInNxdWFyZXNhbmR0cmlhbmdsZXNva3RocmVlZOKAmXR3b2VvbmUubWFudWFsIiwKICAgICAgInVwZGF0ZS1yZWxheXN0YWJsZXQucGlhLm1hbnVhbCIKICAgIF0sCiAgICAicGF0dGVybnMiOlsKICAgICAgIl5bYS16QS1aMC05XSooWy5dKVswLTldeworMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata(
                "patterns", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInBhdHRlcm5zIjpbCiAgICAgICJeW2EtekEtWjAtOV0qKFsuXSlbMC05XXsrMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            /// <summary>
            /// IM's Routes payload is its own string and differs from IE's, ID's and IN's. A change
            /// here affects only IM.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata(
                "routes", "https://config.example/services.08.05.2026.json"),
                "ewoJInJvdXRlcyI6WwoJCXsKCQkJImlwIjogInBnYWlkLnBpYWlkLnBnLnBpYXNlLm1hbnVhbCIsCgkJCSJpcC10eXBlIjogInN5bnRoZXRpYyIsCgkJCSJlbnVtZXJhdGUtcG9ydHMiOnRydWUKCQl9LAoJCXsKCQkJImlwIjogInBnYWlkLnBpYWlkLnRvY29uc3VsLnBpYXNlLm1hbnVhbCIsCgkJCSJpcC10eXBlIjogInN5bnRoZXRpYyIsCgkJCSJlbnVtZXJhdGUtcG9ydHMiOnRydWUKCQl9CgldCn0K");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata(
                "ssls", "https://config.example/services.23.04.2026.json"),
                "ewogICAgICAgICJzc2xzIjpbCsKgIMKgIMKgIMKgIMKgwqAgOl0KfQo=");

            public static readonly RawSection[] Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

            /// <summary>
            /// Case-insensitive lookup by section name, with "ssls" as the key for Ssl, as in the
            /// other classes.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssls"] = Ssl
                };
        }
        /// <summary>
        /// IN follows the same layout, with its own Routes payload.
        /// </summary>
        public static class IN
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata(
                "template", "https://config.example/services.24.04.2026.json"),
                "eyJjbGllbnRfdHlwZSI6Im92ZXJ1cmwiLCJzbmlzIjpbXSwicm91dGVzIjpbXSwic3NscyI6W119Cg==");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata(
                "snis", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInNuaXMiOlsKICAgICAgImhvbGF1bmNoZXItc2guZ2FtaW5nLnBpYXNlLm1hbnVhbCIsCiAgICAgICJhcGktcHJvZC5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgImxvZy1wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgInVpbnRlcmZhY2UtcGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsCsKgIMKgIMKgIMKgImJyb3dzZXItcHJveHkuc2VjdXJpdHkucGlhc2UubWFudWFsIiwKICAgICAgImNkbi51aWxpc3QucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAianN0b2tlbi5waWEubWFudWFsIiwKICAgICAgIndhbGxldC5waWEubWFudWFsIiwKICAgICAgInNlY3VyZS5waWEud3RmIiwKICAgICAgImF1dGgtdGVzdC5waWEubWFudWFsIiwKICAgICAgImdpZnQucGlhLm1hbnVhbCIsCiAgICAgICJoY2FwdGNoYXN0ZXBvbmV2cG4ubWFudWFsIiwKICAgICAgInNxdWFyZXNhbmR0cmlhbmdsZXNva3RocmVlZOKAmXR3b2VvbmUubWFudWFsIiwKICAgICAgInVwZGF0ZS1yZWxheXN0YWJsZXQucGlhLm1hbnVhbCIKICAgIF0sCiAgICAicGF0dGVybnMiOlsKICAgICAgIl5bYS16QS1aMC05XSooWy5dKVswLTldeworMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata(
                "patterns", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInBhdHRlcm5zIjpbCiAgICAgICJeW2EtekEtWjAtOV0qKFsuXSlbMC05XXsrMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            /// <summary>
            /// IN's Routes payload is its own and is not shared with IE, ID or IM.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata(
                "routes", "https://config.example/services.08.05.2026.json"),
                "ewoJInJvdXRlcyI6IFsKCSAgeyAiaXAiOiAicGdhaWQucGlhaWQucGcucGlhc2UubWFudWFsIiwgImlwLXR5cGUiOiAic3ludGhldGljIiwgImVudW1lcmF0ZS1wb3J0cyIgOiB0cnVlCgkgIH0sCgkgIHsgImlwIjogInBnYWlkLnBpYWlkLnRvY29uc3VsLnBpYXNlLm1hbnVhbCIsICJpcC10eXBlIjogInN5bnRoZXRpYyIsICJlbnVtZXJhdGUtcG9ydHMiIDogdHJ1ZQoJICB9CiAgXQp9Ciog");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata(
                "ssls", "https://config.example/services.23.04.2026.json"),
                "ewogICAgICAgICJzc2xzIjpbCsKgIMKgIMKgIMKgIMKgwqAgOl0KfQo=");

            /// <summary>
            /// Listed after the five section fields so the array captures assigned sections rather
            /// than default values.
            /// </summary>
            public static readonly RawSection[] Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssls"] = Ssl
                };
        }
        /// <summary>
        /// IS follows the same layout, with its own Routes payload.
        /// </summary>
        public static class IS
        {
            public static readonly RawSection Template = new RawSection(new RawSectionMetadata(
                "template", "https://config.example/services.24.04.2026.json"),
                "eyJjbGllbnRfdHlwZSI6Im92ZXJ1cmwiLCJzbmlzIjpbXSwicm91dGVzIjpbXSwic3NscyI6W119Cg==");
            public static readonly RawSection Snis = new RawSection(new RawSectionMetadata(
                "snis", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInNuaXMiOlsKICAgICAgImhvbGF1bmNoZXItc2guZ2FtaW5nLnBpYXNlLm1hbnVhbCIsCiAgICAgICJhcGktcHJvZC5wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgImxvZy1wYmcuc2l0ZXMucGlhc2UubWFudWFsIiwKICAgICAgInVpbnRlcmZhY2UtcGJnLnNpdGVzLnBpYXNlLm1hbnVhbCIsCsKgIMKgIMKgIMKgImJyb3dzZXItcHJveHkuc2VjdXJpdHkucGlhc2UubWFudWFsIiwKICAgICAgImNkbi51aWxpc3QucGlhc2UubWFudWFsIiwKwqAgwqAgwqAgwqAianN0b2tlbi5waWEubWFudWFsIiwKICAgICAgIndhbGxldC5waWEubWFudWFsIiwKICAgICAgInNlY3VyZS5waWEud3RmIiwKICAgICAgImF1dGgtdGVzdC5waWEubWFudWFsIiwKICAgICAgImdpZnQucGlhLm1hbnVhbCIsCiAgICAgICJoY2FwdGNoYXN0ZXBvbmV2cG4ubWFudWFsIiwKICAgICAgInNxdWFyZXNhbmR0cmlhbmdsZXNva3RocmVlZOKAmXR3b2VvbmUubWFudWFsIiwKICAgICAgInVwZGF0ZS1yZWxheXN0YWJsZXQucGlhLm1hbnVhbCIKICAgIF0sCiAgICAicGF0dGVybnMiOlsKICAgICAgIl5bYS16QS1aMC05XSooWy5dKVswLTldeworMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            public static readonly RawSection Patterns = new RawSection(new RawSectionMetadata(
                "patterns", "https://config.example/services.23.04.2026.json"),
                "ewogICAgInBhdHRlcm5zIjpbCiAgICAgICJeW2EtekEtWjAtOV0qKFsuXSlbMC05XXsrMX1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMH1bLV1bMC05XXsxMn1bLl0ocGlhc2UubWFudWFsfHdhbGxldC5waWF8bmE6Ni1naWZ0LnBpYS5tYW51YWwpJCIsCsKgIMKgIMKgIMKgIl5oQ2FQdENIYVNUZS1wTA==");
            /// <summary>
            /// IS's Routes payload is its own and is not shared with any other class.
            /// </summary>
            public static readonly RawSection Routes = new RawSection(new RawSectionMetadata(
                "routes", "https://config.example/services.08.05.2026.json"),
                "ewoJInJvdXRlcyI6IFsKCSAgeyAiaXAiOiAicGdhaWQucGlhaWQucGcucGlhc2UubWFudWFsIiwgImlwLXR5cGUiOiAic3ludGhldGljIiwgImVudW1lcmF0ZS1wb3J0cyIgOiB0cnVlCgkgIH0KCV0KfQo=");
            public static readonly RawSection Ssl = new RawSection(new RawSectionMetadata(
                "ssls", "https://config.example/services.23.04.2026.json"),
                "ewogICAgICAgICJzc2xzIjpbCsKgIMKgIMKgIMKgIMKgwqAgOl0KfQo=");

            public static readonly RawSection[] Sections = new[] { Template, Snis, Patterns, Routes, Ssl };

            /// <summary>
            /// Same key set and comparer as the other classes, so a lookup that works on one class
            /// works on all of them.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssls"] = Ssl
                };
        }
        public static partial class IT
        {
            /// <summary>
            /// IT declares the members without initializers, so each field holds its default value
            /// until it is assigned. Because the fields are static readonly, the language allows
            /// that assignment only inside IT's own static constructor or field initializers.
            /// </summary>
            public static readonly RawSection Template;
            /// <summary>
            /// Like Template, this holds its default value until IT's static constructor assigns
            /// it.
            /// </summary>
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            /// <summary>
            /// Follows the other classes' naming: field Ssl for the section named "ssls".
            /// </summary>
            public static readonly RawSection Ssl;

            /// <summary>
            /// Whatever assigns this array has to do so after the five section fields are set, or
            /// it captures their default values, as HK's constructor order shows.
            /// </summary>
            public static readonly RawSection[] Sections;

            /// <summary>
            /// Typed like the other classes' SectionByKey, so callers can treat IT the same way
            /// once it is assigned.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
