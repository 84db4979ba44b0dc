/*
 * Holds fixed service-discovery configuration as string constants, grouped into nested static
 * classes that each expose five RawSection objects named template, snis, patterns, routes and ssl.
 * Each RawSection pairs a RawSectionMetadata (the section key plus a 64-character hex string) with
 * a text body made of one label line followed by JSON. Each class exposes the same sections twice:
 * as an array in a fixed order and as a case-insensitive dictionary keyed by the section names.
 * AUPER fills its fields in an explicit static constructor, and the other filled classes use field
 * initializers. Across the filled classes the template, snis, patterns and ssl bodies are
 * identical text, and only the routes body changes.
 */
namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal static partial class ServiceDiscoveryResource
    {
        public static partial class AUPER
        {
            /// <summary>
            /// An explicit static constructor removes beforefieldinit, so the body runs exactly
            /// once, at the first access to any AUPER member, and its statements assign fields
            /// strictly top to bottom. The attribute asks the runtime not to inline this method.
            /// The five sections are built before the array and the dictionary because those two
            /// only copy references from the fields.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static AUPER()
            {
                // The body is a label line, then a JSON object holding one Template object: a
                // base64 public key string, the ports 8443 then 443, the protocols as one
                // comma-separated string rather than an array, and a 15000 ms (15 second)
                // connection timeout.
                Template =
                    new RawSection(new RawSectionMetadata("template", "f130603669905feaed756d3f291bd48e9a76c0fd9c62f97610db4dc23b3293a8"), "PERTH\r\n{\r\n  \"Template\": {\r\n    \"PublicKey\": \"6A+dPwNqEoB620yngO57wF3eon3nwhN0wK59pFmllBk=\",\r\n    \"Ports\": [\r\n        8443,\r\n        443\r\n    ],\r\n    \"Protocols\": \"Quic,Tls\",\r\n    \"ConnectionTimeoutMs\": 15000\r\n  }\r\n}");

                // After the label line, the JSON holds an SNIs array with zero entries, so
                // anything that walks it gets nothing back.
                Snis =
                    new RawSection(new RawSectionMetadata("snis", "22b18673300078c67077858dc2eb1e62f71fb8578c5d6ab706d3d0de63b8338b"), "PERTH\r\n{ \"SNIs\":[\r\n]}");

                // The patterns array is empty in the same way as the SNIs one, with only
                // whitespace between its brackets.
                Patterns =
                    new RawSection(new RawSectionMetadata("patterns", "ec1beaa3daeb9febe6724b0e3e7ca3f7295d87d9dc615717dcae7bcbca08991e"), "PERTH\r\n{ \"patterns\":[\r\n]}");

                // Holds a single route with camel-case keys: pop, serviceFqdn, publicIp, a ports
                // list in the order 8443 then 443, a protocols array of Quic and Tls, a 15000 ms
                // timeout and a region. This is the only section body in AUPER that differs in
                // shape from the template.
                Routes =
                    new RawSection(new RawSectionMetadata("routes", "d1defb5afd03f7ddb3d2a538de2109b57950d503d67102582c1db0493c7cef1d"), "PERTH\r\n{\r\n  \"routes\": [\r\n    {\r\n      \"pop\": \"Aus-Perth\",\r\n      \"serviceFqdn\": \"perth.relay.example\",\r\n      \"publicIp\": \"203.0.113.10\",\r\n      \"ports\": [\r\n        8443,\r\n        443\r\n      ],\r\n      \"protocols\": [\r\n        \"Quic\",\r\n        \"Tls\"\r\n      ],\r\n      \"connectionTimeoutMs\": 15000,\r\n      \"region\": \"Singapore\"\r\n    }\r\n  ]\r\n}");

                // The SSLs array is empty, so after the label line this body carries no entries.
                Ssl =
                    new RawSection(new RawSectionMetadata("ssl", "8b862c49bca77fdea6e75ea69f9a6b499ba8c37e20ac447830dd77ee8a5af372"), "PERTH\r\n{ \"SSLs\":[\r\n]}");

                // Must come after the five assignments. If it moved above them, each element would
                // copy the field's default null, and later assignments would not update the array.
                // The index order is Template 0, Snis 1, Patterns 2, Routes 3, Ssl 4.
                Sections = new RawSection[]
                {
                    Template, Snis, Patterns, Routes, Ssl,
                };

                // StringComparer.OrdinalIgnoreCase makes "Routes", "ROUTES" and "routes" find the
                // same entry, with no dependence on culture. The indexer form of the initializer
                // lets a repeated key overwrite the earlier value instead of throwing. Reading an
                // absent key through the indexer throws KeyNotFoundException, while TryGetValue
                // returns false.
                SectionByKey =
                    new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                    {
                        ["template"] = Template,
                        ["snis"] = Snis,
                        ["patterns"] = Patterns,
                        ["routes"] = Routes,
                        ["ssl"] = Ssl,
                    };
            }
        }

        /// <summary>
        /// Has the same five sections as AUPER, but uses field initializers. Static initializers
        /// run in textual order before the first field read, so Sections and SectionByKey have to
        /// stay below the five section fields or they would capture nulls.
        /// </summary>
        public static class AUSYD
        {
            public static readonly RawSection Template =
                new RawSection(new RawSectionMetadata("template", "f130603669905feaed756d3f291bd48e9a76c0fd9c62f97610db4dc23b3293a8"), "PERTH\r\n{\r\n  \"Template\": {\r\n    \"PublicKey\": \"6A+dPwNqEoB620yngO57wF3eon3nwhN0wK59pFmllBk=\",\r\n    \"Ports\": [\r\n        8443,\r\n        443\r\n    ],\r\n    \"Protocols\": \"Quic,Tls\",\r\n    \"ConnectionTimeoutMs\": 15000\r\n  }\r\n}");

            public static readonly RawSection Snis =
                new RawSection(new RawSectionMetadata("snis", "22b18673300078c67077858dc2eb1e62f71fb8578c5d6ab706d3d0de63b8338b"), "PERTH\r\n{ \"SNIs\":[\r\n]}");

            public static readonly RawSection Patterns =
                new RawSection(new RawSectionMetadata("patterns", "ec1beaa3daeb9febe6724b0e3e7ca3f7295d87d9dc615717dcae7bcbca08991e"), "PERTH\r\n{ \"patterns\":[\r\n]}");

            /// <summary>
            /// Only this body differs from AUPER here. Its label line does not match the one on the
            /// other four sections, it lists three ports (1443, 8443, 8444), and its pop and fqdn
            /// values are its own.
            /// </summary>
            public static readonly RawSection Routes =
                new RawSection(new RawSectionMetadata("routes", "d1defb5afd03f7ddb3d2a538de2109b57950d503d67102582c1db0493c7cef1d"), "SYDNEY\r\n{\r\n  \"routes\": [\r\n    {\r\n      \"pop\": \"Aus-Sydney\",\r\n      \"serviceFqdn\": \"sydney.relay.example\",\r\n      \"publicIp\": \"203.0.113.11\",\r\n      \"ports\": [\r\n        1443,\r\n        8443,\r\n        8444\r\n      ],\r\n      \"protocols\": [\r\n        \"Quic\",\r\n        \"Tls\"\r\n      ],\r\n      \"connectionTimeoutMs\": 15000,\r\n      \"region\": \"Singapore\"\r\n    }\r\n  ]\r\n}");

            public static readonly RawSection Ssl =
                new RawSection(new RawSectionMetadata("ssl", "8b862c49bca77fdea6e75ea69f9a6b499ba8c37e20ac447830dd77ee8a5af372"), "PERTH\r\n{ \"SSLs\":[\r\n]}");

            /// <summary>
            /// The array and the dictionary hold the same RawSection instances as the fields.
            /// Readonly fixes only the references, so a change made to an element or an entry
            /// through either one is seen by every reader of this class.
            /// </summary>
            public static readonly RawSection[] Sections =
            {
                Template, Snis, Patterns, Routes, Ssl,
            };

            /// <summary>
            /// Keys are the same lower-case names passed to each RawSectionMetadata, so a lookup by
            /// a section's metadata key finds that section.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssl"] = Ssl,
                };
        }

        /// <summary>
        /// Built the same way as AUSYD, with field initializers in textual order, and only the
        /// routes text differs from the other classes.
        /// </summary>
        public static class AT
        {
            public static readonly RawSection Template =
                new RawSection(new RawSectionMetadata("template", "f130603669905feaed756d3f291bd48e9a76c0fd9c62f97610db4dc23b3293a8"), "PERTH\r\n{\r\n  \"Template\": {\r\n    \"PublicKey\": \"6A+dPwNqEoB620yngO57wF3eon3nwhN0wK59pFmllBk=\",\r\n    \"Ports\": [\r\n        8443,\r\n        443\r\n    ],\r\n    \"Protocols\": \"Quic,Tls\",\r\n    \"ConnectionTimeoutMs\": 15000\r\n  }\r\n}");

            public static readonly RawSection Snis =
                new RawSection(new RawSectionMetadata("snis", "22b18673300078c67077858dc2eb1e62f71fb8578c5d6ab706d3d0de63b8338b"), "PERTH\r\n{ \"SNIs\":[\r\n]}");

            public static readonly RawSection Patterns =
                new RawSection(new RawSectionMetadata("patterns", "ec1beaa3daeb9febe6724b0e3e7ca3f7295d87d9dc615717dcae7bcbca08991e"), "PERTH\r\n{ \"patterns\":[\r\n]}");

            /// <summary>
            /// A single route with ports 8443 then 443, protocols Quic then Tls, a 15000 ms
            /// timeout, and its own label, pop and fqdn.
            /// </summary>
            public static readonly RawSection Routes =
                new RawSection(new RawSectionMetadata("routes", "d1defb5afd03f7ddb3d2a538de2109b57950d503d67102582c1db0493c7cef1d"), "TOKYO\r\n{\r\n  \"routes\": [\r\n    {\r\n      \"pop\": \"Asia-Tokyo\",\r\n      \"serviceFqdn\": \"tokyo.relay.example\",\r\n      \"publicIp\": \"203.0.113.12\",\r\n      \"ports\": [\r\n        8443,\r\n        443\r\n      ],\r\n      \"protocols\": [\r\n        \"Quic\",\r\n        \"Tls\"\r\n      ],\r\n      \"connectionTimeoutMs\": 15000,\r\n      \"region\": \"Singapore\"\r\n    }\r\n  ]\r\n}");

            public static readonly RawSection Ssl =
                new RawSection(new RawSectionMetadata("ssl", "8b862c49bca77fdea6e75ea69f9a6b499ba8c37e20ac447830dd77ee8a5af372"), "PERTH\r\n{ \"SSLs\":[\r\n]}");

            public static readonly RawSection[] Sections =
            {
                Template, Snis, Patterns, Routes, Ssl,
            };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssl"] = Ssl,
                };
        }

        /// <summary>
        /// Follows the same field-initializer layout, and only the routes body differs.
        /// </summary>
        public static class AZ
        {
            public static readonly RawSection Template =
                new RawSection(new RawSectionMetadata("template", "f130603669905feaed756d3f291bd48e9a76c0fd9c62f97610db4dc23b3293a8"), "PERTH\r\n{\r\n  \"Template\": {\r\n    \"PublicKey\": \"6A+dPwNqEoB620yngO57wF3eon3nwhN0wK59pFmllBk=\",\r\n    \"Ports\": [\r\n        8443,\r\n        443\r\n    ],\r\n    \"Protocols\": \"Quic,Tls\",\r\n    \"ConnectionTimeoutMs\": 15000\r\n  }\r\n}");

            public static readonly RawSection Snis =
                new RawSection(new RawSectionMetadata("snis", "22b18673300078c67077858dc2eb1e62f71fb8578c5d6ab706d3d0de63b8338b"), "PERTH\r\n{ \"SNIs\":[\r\n]}");

            public static readonly RawSection Patterns =
                new RawSection(new RawSectionMetadata("patterns", "ec1beaa3daeb9febe6724b0e3e7ca3f7295d87d9dc615717dcae7bcbca08991e"), "PERTH\r\n{ \"patterns\":[\r\n]}");

            /// <summary>
            /// This routes JSON has a different shape from the other classes. Its keys are Pascal
            /// case (Routes, Pop, ServiceFqdn), Protocols is a single comma-separated string in the
            /// order Tls then Quic rather than an array, and there is no region key.
            /// </summary>
            public static readonly RawSection Routes =
                new RawSection(new RawSectionMetadata("routes", "d1defb5afd03f7ddb3d2a538de2109b57950d503d67102582c1db0493c7cef1d"), "AZURE_SINGAPORE1\r\n{\r\n    \"Routes\": [\r\n        {\r\n            \"Pop\": \"AZURE_SINGAPORE1\",\r\n            \"ServiceFqdn\": \"azure-singapore1.relay.example\",\r\n            \"PublicIp\": \"203.0.113.13\",\r\n            \"Ports\": [\r\n                8443,\r\n                443\r\n            ],\r\n            \"Protocols\": \"Tls,Quic\",\r\n            \"ConnectionTimeoutMs\": 15000\r\n        }\r\n    ]\r\n}");

            public static readonly RawSection Ssl =
                new RawSection(new RawSectionMetadata("ssl", "8b862c49bca77fdea6e75ea69f9a6b499ba8c37e20ac447830dd77ee8a5af372"), "PERTH\r\n{ \"SSLs\":[\r\n]}");

            public static readonly RawSection[] Sections =
            {
                Template, Snis, Patterns, Routes, Ssl,
            };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssl"] = Ssl,
                };
        }

        /// <summary>
        /// Follows the same field-initializer layout, and only the routes body differs.
        /// </summary>
        public static class BS
        {
            public static readonly RawSection Template =
                new RawSection(new RawSectionMetadata("template", "f130603669905feaed756d3f291bd48e9a76c0fd9c62f97610db4dc23b3293a8"), "PERTH\r\n{\r\n  \"Template\": {\r\n    \"PublicKey\": \"6A+dPwNqEoB620yngO57wF3eon3nwhN0wK59pFmllBk=\",\r\n    \"Ports\": [\r\n        8443,\r\n        443\r\n    ],\r\n    \"Protocols\": \"Quic,Tls\",\r\n    \"ConnectionTimeoutMs\": 15000\r\n  }\r\n}");

            public static readonly RawSection Snis =
                new RawSection(new RawSectionMetadata("snis", "22b18673300078c67077858dc2eb1e62f71fb8578c5d6ab706d3d0de63b8338b"), "PERTH\r\n{ \"SNIs\":[\r\n]}");

            public static readonly RawSection Patterns =
                new RawSection(new RawSectionMetadata("patterns", "ec1beaa3daeb9febe6724b0e3e7ca3f7295d87d9dc615717dcae7bcbca08991e"), "PERTH\r\n{ \"patterns\":[\r\n]}");

            /// <summary>
            /// Lists 443 before 8443 and Tls before Quic, the reverse of the template's order. Its
            /// 5000 ms timeout is a third of the template's 15000 ms, that is, 5 seconds against
            /// 15.
            /// </summary>
            public static readonly RawSection Routes =
                new RawSection(new RawSectionMetadata("routes", "d1defb5afd03f7ddb3d2a538de2109b57950d503d67102582c1db0493c7cef1d"), "BASIC_SIN5_LD\r\n{\r\n  \"routes\": [\r\n    {\r\n      \"pop\": \"Lorbevia_vN\",\r\n      \"serviceFqdn\": \"basic-sin5-ld.relay.example\",\r\n      \"publicIp\": \"203.0.113.14\",\r\n      \"ports\": [\r\n        443,\r\n        8443\r\n      ],\r\n      \"protocols\": [\r\n        \"Tls\",\r\n        \"Quic\"\r\n      ],\r\n      \"connectionTimeoutMs\": 5000,\r\n      \"region\": \"Singapore\"\r\n    }\r\n  ]\r\n}");

            public static readonly RawSection Ssl =
                new RawSection(new RawSectionMetadata("ssl", "8b862c49bca77fdea6e75ea69f9a6b499ba8c37e20ac447830dd77ee8a5af372"), "PERTH\r\n{ \"SSLs\":[\r\n]}");

            public static readonly RawSection[] Sections =
            {
                Template, Snis, Patterns, Routes, Ssl,
            };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssl"] = Ssl,
                };
        }

        /// <summary>
        /// Follows the same field-initializer layout, and only the routes body differs.
        /// </summary>
        public static class BY
        {
            public static readonly RawSection Template =
                new RawSection(new RawSectionMetadata("template", "f130603669905feaed756d3f291bd48e9a76c0fd9c62f97610db4dc23b3293a8"), "PERTH\r\n{\r\n  \"Template\": {\r\n    \"PublicKey\": \"6A+dPwNqEoB620yngO57wF3eon3nwhN0wK59pFmllBk=\",\r\n    \"Ports\": [\r\n        8443,\r\n        443\r\n    ],\r\n    \"Protocols\": \"Quic,Tls\",\r\n    \"ConnectionTimeoutMs\": 15000\r\n  }\r\n}");

            public static readonly RawSection Snis =
                new RawSection(new RawSectionMetadata("snis", "22b18673300078c67077858dc2eb1e62f71fb8578c5d6ab706d3d0de63b8338b"), "PERTH\r\n{ \"SNIs\":[\r\n]}");

            public static readonly RawSection Patterns =
                new RawSection(new RawSectionMetadata("patterns", "ec1beaa3daeb9febe6724b0e3e7ca3f7295d87d9dc615717dcae7bcbca08991e"), "PERTH\r\n{ \"patterns\":[\r\n]}");

            /// <summary>
            /// Ports 8443 then 443, protocols Quic then Tls, and a 5000 ms timeout. The region
            /// field holds a different value from the routes above.
            /// </summary>
            public static readonly RawSection Routes =
                new RawSection(new RawSectionMetadata("routes", "d1defb5afd03f7ddb3d2a538de2109b57950d503d67102582c1db0493c7cef1d"), "WA_LIME_LL_LD\r\n{\r\n  \"routes\": [\r\n    {\r\n      \"pop\": \"Lorbevia_vN\",\r\n      \"serviceFqdn\": \"wa-lime-ll-ld.relay.example\",\r\n      \"publicIp\": \"203.0.113.15\",\r\n      \"ports\": [\r\n        8443,\r\n        443\r\n      ],\r\n      \"protocols\": [\r\n        \"Quic\",\r\n        \"Tls\"\r\n      ],\r\n      \"connectionTimeoutMs\": 5000,\r\n      \"region\": \"North America\"\r\n    }\r\n  ]\r\n}");

            public static readonly RawSection Ssl =
                new RawSection(new RawSectionMetadata("ssl", "8b862c49bca77fdea6e75ea69f9a6b499ba8c37e20ac447830dd77ee8a5af372"), "PERTH\r\n{ \"SSLs\":[\r\n]}");

            public static readonly RawSection[] Sections =
            {
                Template, Snis, Patterns, Routes, Ssl,
            };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssl"] = Ssl,
                };
        }

        /// <summary>
        /// Follows the same field-initializer layout, and only the routes body differs.
        /// </summary>
        public static class BZ
        {
            public static readonly RawSection Template =
                new RawSection(new RawSectionMetadata("template", "f130603669905feaed756d3f291bd48e9a76c0fd9c62f97610db4dc23b3293a8"), "PERTH\r\n{\r\n  \"Template\": {\r\n    \"PublicKey\": \"6A+dPwNqEoB620yngO57wF3eon3nwhN0wK59pFmllBk=\",\r\n    \"Ports\": [\r\n        8443,\r\n        443\r\n    ],\r\n    \"Protocols\": \"Quic,Tls\",\r\n    \"ConnectionTimeoutMs\": 15000\r\n  }\r\n}");

            public static readonly RawSection Snis =
                new RawSection(new RawSectionMetadata("snis", "22b18673300078c67077858dc2eb1e62f71fb8578c5d6ab706d3d0de63b8338b"), "PERTH\r\n{ \"SNIs\":[\r\n]}");

            public static readonly RawSection Patterns =
                new RawSection(new RawSectionMetadata("patterns", "ec1beaa3daeb9febe6724b0e3e7ca3f7295d87d9dc615717dcae7bcbca08991e"), "PERTH\r\n{ \"patterns\":[\r\n]}");

            /// <summary>
            /// Uses the same ports, protocol order and 5000 ms timeout as BY's route, and differs
            /// from it only in the label line, fqdn and address.
            /// </summary>
            public static readonly RawSection Routes =
                new RawSection(new RawSectionMetadata("routes", "d1defb5afd03f7ddb3d2a538de2109b57950d503d67102582c1db0493c7cef1d"), "WA_SEL_BREEZE_LL_LD\r\n{\r\n  \"routes\": [\r\n    {\r\n      \"pop\": \"Lorbevia_vN\",\r\n      \"serviceFqdn\": \"wa-sel-breeze-ll-ld.relay.example\",\r\n      \"publicIp\": \"203.0.113.16\",\r\n      \"ports\": [\r\n        8443,\r\n        443\r\n      ],\r\n      \"protocols\": [\r\n        \"Quic\",\r\n        \"Tls\"\r\n      ],\r\n      \"connectionTimeoutMs\": 5000,\r\n      \"region\": \"North America\"\r\n    }\r\n  ]\r\n}");

            public static readonly RawSection Ssl =
                new RawSection(new RawSectionMetadata("ssl", "8b862c49bca77fdea6e75ea69f9a6b499ba8c37e20ac447830dd77ee8a5af372"), "PERTH\r\n{ \"SSLs\":[\r\n]}");

            public static readonly RawSection[] Sections =
            {
                Template, Snis, Patterns, Routes, Ssl,
            };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssl"] = Ssl,
                };
        }

        /// <summary>
        /// Follows the same field-initializer layout, and only the routes body differs.
        /// </summary>
        public static class BE
        {
            public static readonly RawSection Template =
                new RawSection(new RawSectionMetadata("template", "f130603669905feaed756d3f291bd48e9a76c0fd9c62f97610db4dc23b3293a8"), "PERTH\r\n{\r\n  \"Template\": {\r\n    \"PublicKey\": \"6A+dPwNqEoB620yngO57wF3eon3nwhN0wK59pFmllBk=\",\r\n    \"Ports\": [\r\n        8443,\r\n        443\r\n    ],\r\n    \"Protocols\": \"Quic,Tls\",\r\n    \"ConnectionTimeoutMs\": 15000\r\n  }\r\n}");

            public static readonly RawSection Snis =
                new RawSection(new RawSectionMetadata("snis", "22b18673300078c67077858dc2eb1e62f71fb8578c5d6ab706d3d0de63b8338b"), "PERTH\r\n{ \"SNIs\":[\r\n]}");

            public static readonly RawSection Patterns =
                new RawSection(new RawSectionMetadata("patterns", "ec1beaa3daeb9febe6724b0e3e7ca3f7295d87d9dc615717dcae7bcbca08991e"), "PERTH\r\n{ \"patterns\":[\r\n]}");

            /// <summary>
            /// Tls comes before Quic here, while the ports keep the order 8443 then 443. The
            /// timeout is 5000 ms and the region value differs from every route above.
            /// </summary>
            public static readonly RawSection Routes =
                new RawSection(new RawSectionMetadata("routes", "d1defb5afd03f7ddb3d2a538de2109b57950d503d67102582c1db0493c7cef1d"), "IE_LETTERBOX_LL_LD\r\n{\r\n  \"routes\": [\r\n    {\r\n      \"pop\": \"Lorbevia_vN\",\r\n      \"serviceFqdn\": \"ie-letterbox-ll-ld.relay.example\",\r\n      \"publicIp\": \"203.0.113.17\",\r\n      \"ports\": [\r\n        8443,\r\n        443\r\n      ],\r\n      \"protocols\": [\r\n        \"Tls\",\r\n        \"Quic\"\r\n      ],\r\n      \"connectionTimeoutMs\": 5000,\r\n      \"region\": \"Europe\"\r\n    }\r\n  ]\r\n}");

            public static readonly RawSection Ssl =
                new RawSection(new RawSectionMetadata("ssl", "8b862c49bca77fdea6e75ea69f9a6b499ba8c37e20ac447830dd77ee8a5af372"), "PERTH\r\n{ \"SSLs\":[\r\n]}");

            public static readonly RawSection[] Sections =
            {
                Template, Snis, Patterns, Routes, Ssl,
            };

            public static readonly IDictionary<string, RawSection> SectionByKey =
                new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
                {
                    ["template"] = Template,
                    ["snis"] = Snis,
                    ["patterns"] = Patterns,
                    ["routes"] = Routes,
                    ["ssl"] = Ssl,
                };
        }

        public static partial class BA
        {
            /// <summary>
            /// These are static readonly fields with no initializer, so each one holds null until a
            /// static constructor of BA assigns it, and no code outside that constructor can assign
            /// it.
            /// </summary>
            public static readonly RawSection Template;
            public static readonly RawSection Snis;
            public static readonly RawSection Patterns;
            public static readonly RawSection Routes;
            public static readonly RawSection Ssl;
            /// <summary>
            /// Like the array in the other classes, this one has to be built only after the five
            /// section fields are set, or it would hold null elements.
            /// </summary>
            public static readonly RawSection[] Sections;
            /// <summary>
            /// Declared as IDictionary, the same as in the filled classes, so code that reads one
            /// class's SectionByKey can read this one the same way.
            /// </summary>
            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
