/*
 * Holds embedded per-region configuration text as static RawSection values, one nested static
 * class per region code, each exposing the same five named sections. Each static constructor
 * builds its five sections from literal CRLF-delimited text plus a RawSectionMetadata that carries
 * the section name and a fixed string. It then gathers them into an ordered array and a
 * case-insensitive name lookup, so a field, a Sections index and a SectionByKey entry all lead to
 * the same instance. Among the constructors below, only the Routes text changes from one region to
 * another; the Template, Snis, Patterns and Ssl text is repeated verbatim.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
	internal static partial class ServiceDiscoveryResource
	{
		/// <summary>
		/// All seven static fields are readonly and assigned once in the static constructor, so
		/// every caller sees the same RawSection objects for the life of the process.
		/// </summary>
		public static class OP
		{
			/// <summary>
			/// Text made of "Key: Value" lines separated by CRLF, with blank lines between groups,
			/// then entries that each contain the literal token
			/// {userProfileModel.LogicalServerName}.
			/// </summary>
			public static readonly RawSection Template;

			/// <summary>
			/// Built with an empty body; only its metadata carries a name and the shared second
			/// string.
			/// </summary>
			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			/// <summary>
			/// The one section whose text differs between regions; here it holds two
			/// [Server]/[Options] blocks, tcp first and udp second, separated by a blank line.
			/// </summary>
			public static readonly RawSection Routes;

			/// <summary>
			/// Uses key=value pairs with no spaces, a different line syntax from the "Key: Value"
			/// lines in Template.
			/// </summary>
			public static readonly RawSection Ssl;

			/// <summary>
			/// Fixed order Template, Snis, Patterns, Routes, Ssl, so Sections.Length is 5 and
			/// Sections[3] is the same object as Routes.
			/// </summary>
			public static readonly RawSection[] Sections;

			/// <summary>
			/// Keyed by the section names with OrdinalIgnoreCase, so "routes", "Routes" and
			/// "ROUTES" all find Routes. An unknown key makes the indexer throw
			/// KeyNotFoundException, so use TryGetValue when a name comes from input.
			/// </summary>
			public static readonly IDictionary<string, RawSection> SectionByKey;

			/// <summary>
			/// An explicit static constructor runs once, under the runtime's type-initialization
			/// lock, before the first access to any static member of OP. If it throws, the type is
			/// left unusable and every later access rethrows a TypeInitializationException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static OP()
			{
                // This is a regular string literal, not an interpolated one, so the braces and the
                // token inside them are kept as written in the stored text. Template, Snis and
                // Routes share one metadata string, and Patterns and Ssl share another.
                Template = new RawSection(new RawSectionMetadata("Template", "1f3c1b9fc090d10776deaf5a1e260292"), "Proto: UDP\r\nEntryPort: 53\r\nCipher: auto\r\nCompress: lz4\r\n\r\nVPNTimeout: 10\r\n\r\nSNIAutoDetect: True\r\nSNIODNSResolver: 203.0.113.77\r\nSNIODNSResolver: 203.0.113.78\r\nSNIFingerPrintMatcher: TLSv182018.yaml\r\n\r\nums1:198.18.1.2?udp://{userProfileModel.LogicalServerName}/tcp\r\nums2:198.18.2.2?tcp://{userProfileModel.LogicalServerName}/tcp&tls\r\nums3:[fd00::2:89:e11:41d7]?tcp://{userProfileModel.LogicalServerName}/tcp&tls&dnssec\r\n\r\nups1:198.18.1.3?udp://{userProfileModel.LogicalServerName}/tcp\r\nups2:198.18.1.4?tcp://{userProfileModel.LogicalServerName}/tcp&tls");
                Snis = new RawSection(new RawSectionMetadata("Snis", "1f3c1b9fc090d10776deaf5a1e260292"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "99914b932bd37a50b983c5e7c90ae93b"), "");
                Routes = new RawSection(new RawSectionMetadata("Routes", "1f3c1b9fc090d10776deaf5a1e260292"), "[Server]\r\ntcp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\n\r\n[Server]\r\nudp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "99914b932bd37a50b983c5e7c90ae93b"), "failLimit=3\r\nbanTime=1200");
                // This must follow the five assignments above, because static fields stay null
                // until assigned. Moving it earlier would store nulls in the array.
                Sections = new RawSection[5]
				{
					Template,
					Snis,
					Patterns,
					Routes,
					Ssl
				};
				// Built last for the same reason as Sections. A repeated key would make the
				// initializer's Add throw inside the constructor, which would surface as a
				// TypeInitializationException on first use of OP. For example, SectionByKey["ssl"]
				// returns the same instance as Sections[4] and Ssl.
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
				{
				    {
				        "Template",
				        Template
				    },
				    {
				        "Snis",
				        Snis
				    },
				    {
				        "Patterns",
				        Patterns
				    },
				    {
				        "Routes",
				        Routes
				    },
				    {
				        "Ssl",
				        Ssl
				    }
				};
			}
		}

		/// <summary>
		/// Same shape and construction as OP, with its own RawSection instances.
		/// </summary>
		public static class AR
		{
			public static readonly RawSection Template;

			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			public static readonly RawSection Routes;

			public static readonly RawSection Ssl;

			public static readonly RawSection[] Sections;

			public static readonly IDictionary<string, RawSection> SectionByKey;

			/// <summary>
			/// Runs once on first access to AR, independently of the other region classes.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static AR()
			{
                Template = new RawSection(new RawSectionMetadata("Template", "1f3c1b9fc090d10776deaf5a1e260292"), "Proto: UDP\r\nEntryPort: 53\r\nCipher: auto\r\nCompress: lz4\r\n\r\nVPNTimeout: 10\r\n\r\nSNIAutoDetect: True\r\nSNIODNSResolver: 203.0.113.77\r\nSNIODNSResolver: 203.0.113.78\r\nSNIFingerPrintMatcher: TLSv182018.yaml\r\n\r\nums1:198.18.1.2?udp://{userProfileModel.LogicalServerName}/tcp\r\nums2:198.18.2.2?tcp://{userProfileModel.LogicalServerName}/tcp&tls\r\nums3:[fd00::2:89:e11:41d7]?tcp://{userProfileModel.LogicalServerName}/tcp&tls&dnssec\r\n\r\nups1:198.18.1.3?udp://{userProfileModel.LogicalServerName}/tcp\r\nups2:198.18.1.4?tcp://{userProfileModel.LogicalServerName}/tcp&tls");
                Snis = new RawSection(new RawSectionMetadata("Snis", "1f3c1b9fc090d10776deaf5a1e260292"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "99914b932bd37a50b983c5e7c90ae93b"), "");
                // Same Routes text as OP: a tcp block and then a udp block.
                Routes = new RawSection(new RawSectionMetadata("Routes", "1f3c1b9fc090d10776deaf5a1e260292"), "[Server]\r\ntcp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\n\r\n[Server]\r\nudp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "99914b932bd37a50b983c5e7c90ae93b"), "failLimit=3\r\nbanTime=1200");
                Sections = new RawSection[5]
				{
					Template,
					Snis,
					Patterns,
					Routes,
					Ssl
				};
				// Same five keys and the same case-insensitive comparer as the other regions, so a
				// lookup by name works the same way for every region class.
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
				{
				    {
				        "Template",
				        Template
				    },
				    {
				        "Snis",
				        Snis
				    },
				    {
				        "Patterns",
				        Patterns
				    },
				    {
				        "Routes",
				        Routes
				    },
				    {
				        "Ssl",
				        Ssl
				    }
				};
			}
		}

		/// <summary>
		/// Same shape as OP and AR; its section text matches theirs exactly.
		/// </summary>
		public static class DZ
		{
			public static readonly RawSection Template;

			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			public static readonly RawSection Routes;

			public static readonly RawSection Ssl;

			public static readonly RawSection[] Sections;

			public static readonly IDictionary<string, RawSection> SectionByKey;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static DZ()
			{
                Template = new RawSection(new RawSectionMetadata("Template", "1f3c1b9fc090d10776deaf5a1e260292"), "Proto: UDP\r\nEntryPort: 53\r\nCipher: auto\r\nCompress: lz4\r\n\r\nVPNTimeout: 10\r\n\r\nSNIAutoDetect: True\r\nSNIODNSResolver: 203.0.113.77\r\nSNIODNSResolver: 203.0.113.78\r\nSNIFingerPrintMatcher: TLSv182018.yaml\r\n\r\nums1:198.18.1.2?udp://{userProfileModel.LogicalServerName}/tcp\r\nums2:198.18.2.2?tcp://{userProfileModel.LogicalServerName}/tcp&tls\r\nums3:[fd00::2:89:e11:41d7]?tcp://{userProfileModel.LogicalServerName}/tcp&tls&dnssec\r\n\r\nups1:198.18.1.3?udp://{userProfileModel.LogicalServerName}/tcp\r\nups2:198.18.1.4?tcp://{userProfileModel.LogicalServerName}/tcp&tls");
                Snis = new RawSection(new RawSectionMetadata("Snis", "1f3c1b9fc090d10776deaf5a1e260292"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "99914b932bd37a50b983c5e7c90ae93b"), "");
                // Identical to the OP and AR Routes text.
                Routes = new RawSection(new RawSectionMetadata("Routes", "1f3c1b9fc090d10776deaf5a1e260292"), "[Server]\r\ntcp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\n\r\n[Server]\r\nudp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "99914b932bd37a50b983c5e7c90ae93b"), "failLimit=3\r\nbanTime=1200");
                Sections = new RawSection[5]
				{
					Template,
					Snis,
					Patterns,
					Routes,
					Ssl
				};
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
				{
				    {
				        "Template",
				        Template
				    },
				    {
				        "Snis",
				        Snis
				    },
				    {
				        "Patterns",
				        Patterns
				    },
				    {
				        "Routes",
				        Routes
				    },
				    {
				        "Ssl",
				        Ssl
				    }
				};
			}
		}

		/// <summary>
		/// Differs from OP only in its Routes text.
		/// </summary>
		public static class AM
		{
			public static readonly RawSection Template;

			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			public static readonly RawSection Routes;

			public static readonly RawSection Ssl;

			public static readonly RawSection[] Sections;

			public static readonly IDictionary<string, RawSection> SectionByKey;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static AM()
			{
                Template = new RawSection(new RawSectionMetadata("Template", "1f3c1b9fc090d10776deaf5a1e260292"), "Proto: UDP\r\nEntryPort: 53\r\nCipher: auto\r\nCompress: lz4\r\n\r\nVPNTimeout: 10\r\n\r\nSNIAutoDetect: True\r\nSNIODNSResolver: 203.0.113.77\r\nSNIODNSResolver: 203.0.113.78\r\nSNIFingerPrintMatcher: TLSv182018.yaml\r\n\r\nums1:198.18.1.2?udp://{userProfileModel.LogicalServerName}/tcp\r\nums2:198.18.2.2?tcp://{userProfileModel.LogicalServerName}/tcp&tls\r\nums3:[fd00::2:89:e11:41d7]?tcp://{userProfileModel.LogicalServerName}/tcp&tls&dnssec\r\n\r\nups1:198.18.1.3?udp://{userProfileModel.LogicalServerName}/tcp\r\nups2:198.18.1.4?tcp://{userProfileModel.LogicalServerName}/tcp&tls");
                Snis = new RawSection(new RawSectionMetadata("Snis", "1f3c1b9fc090d10776deaf5a1e260292"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "99914b932bd37a50b983c5e7c90ae93b"), "");
                // Each [Options] block gets an extra line, serverPreference = IPv6, after
                // tunnelInterface, in both the tcp block and the udp block.
                Routes = new RawSection(new RawSectionMetadata("Routes", "1f3c1b9fc090d10776deaf5a1e260292"), "[Server]\r\ntcp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\nserverPreference = IPv6\r\n\r\n[Server]\r\nudp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\nserverPreference = IPv6");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "99914b932bd37a50b983c5e7c90ae93b"), "failLimit=3\r\nbanTime=1200");
                Sections = new RawSection[5]
				{
					Template,
					Snis,
					Patterns,
					Routes,
					Ssl
				};
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
				{
				    {
				        "Template",
				        Template
				    },
				    {
				        "Snis",
				        Snis
				    },
				    {
				        "Patterns",
				        Patterns
				    },
				    {
				        "Routes",
				        Routes
				    },
				    {
				        "Ssl",
				        Ssl
				    }
				};
			}
		}

		/// <summary>
		/// Differs from OP only in the tcp line of its Routes text.
		/// </summary>
		public static class AU
		{
			public static readonly RawSection Template;

			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			public static readonly RawSection Routes;

			public static readonly RawSection Ssl;

			public static readonly RawSection[] Sections;

			public static readonly IDictionary<string, RawSection> SectionByKey;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static AU()
			{
                Template = new RawSection(new RawSectionMetadata("Template", "1f3c1b9fc090d10776deaf5a1e260292"), "Proto: UDP\r\nEntryPort: 53\r\nCipher: auto\r\nCompress: lz4\r\n\r\nVPNTimeout: 10\r\n\r\nSNIAutoDetect: True\r\nSNIODNSResolver: 203.0.113.77\r\nSNIODNSResolver: 203.0.113.78\r\nSNIFingerPrintMatcher: TLSv182018.yaml\r\n\r\nums1:198.18.1.2?udp://{userProfileModel.LogicalServerName}/tcp\r\nums2:198.18.2.2?tcp://{userProfileModel.LogicalServerName}/tcp&tls\r\nums3:[fd00::2:89:e11:41d7]?tcp://{userProfileModel.LogicalServerName}/tcp&tls&dnssec\r\n\r\nups1:198.18.1.3?udp://{userProfileModel.LogicalServerName}/tcp\r\nups2:198.18.1.4?tcp://{userProfileModel.LogicalServerName}/tcp&tls");
                Snis = new RawSection(new RawSectionMetadata("Snis", "1f3c1b9fc090d10776deaf5a1e260292"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "99914b932bd37a50b983c5e7c90ae93b"), "");
                // The tcp [Server] line reads tcp:natt instead of tcp:!, while the udp block keeps
                // udp:!. AUADL and AUBNE use this same text.
                Routes = new RawSection(new RawSectionMetadata("Routes", "1f3c1b9fc090d10776deaf5a1e260292"), "[Server]\r\ntcp:natt\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\n\r\n[Server]\r\nudp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "99914b932bd37a50b983c5e7c90ae93b"), "failLimit=3\r\nbanTime=1200");
                Sections = new RawSection[5]
				{
					Template,
					Snis,
					Patterns,
					Routes,
					Ssl
				};
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
				{
				    {
				        "Template",
				        Template
				    },
				    {
				        "Snis",
				        Snis
				    },
				    {
				        "Patterns",
				        Patterns
				    },
				    {
				        "Routes",
				        Routes
				    },
				    {
				        "Ssl",
				        Ssl
				    }
				};
			}
		}

		/// <summary>
		/// Same text in every section as AU, built into separate RawSection instances.
		/// </summary>
		public static class AUADL
		{
			public static readonly RawSection Template;

			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			public static readonly RawSection Routes;

			public static readonly RawSection Ssl;

			public static readonly RawSection[] Sections;

			public static readonly IDictionary<string, RawSection> SectionByKey;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static AUADL()
			{
                Template = new RawSection(new RawSectionMetadata("Template", "1f3c1b9fc090d10776deaf5a1e260292"), "Proto: UDP\r\nEntryPort: 53\r\nCipher: auto\r\nCompress: lz4\r\n\r\nVPNTimeout: 10\r\n\r\nSNIAutoDetect: True\r\nSNIODNSResolver: 203.0.113.77\r\nSNIODNSResolver: 203.0.113.78\r\nSNIFingerPrintMatcher: TLSv182018.yaml\r\n\r\nums1:198.18.1.2?udp://{userProfileModel.LogicalServerName}/tcp\r\nums2:198.18.2.2?tcp://{userProfileModel.LogicalServerName}/tcp&tls\r\nums3:[fd00::2:89:e11:41d7]?tcp://{userProfileModel.LogicalServerName}/tcp&tls&dnssec\r\n\r\nups1:198.18.1.3?udp://{userProfileModel.LogicalServerName}/tcp\r\nups2:198.18.1.4?tcp://{userProfileModel.LogicalServerName}/tcp&tls");
                Snis = new RawSection(new RawSectionMetadata("Snis", "1f3c1b9fc090d10776deaf5a1e260292"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "99914b932bd37a50b983c5e7c90ae93b"), "");
                // Same text as the AU Routes section: tcp:natt, then udp:!.
                Routes = new RawSection(new RawSectionMetadata("Routes", "1f3c1b9fc090d10776deaf5a1e260292"), "[Server]\r\ntcp:natt\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\n\r\n[Server]\r\nudp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "99914b932bd37a50b983c5e7c90ae93b"), "failLimit=3\r\nbanTime=1200");
                Sections = new RawSection[5]
				{
					Template,
					Snis,
					Patterns,
					Routes,
					Ssl
				};
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
				{
				    {
				        "Template",
				        Template
				    },
				    {
				        "Snis",
				        Snis
				    },
				    {
				        "Patterns",
				        Patterns
				    },
				    {
				        "Routes",
				        Routes
				    },
				    {
				        "Ssl",
				        Ssl
				    }
				};
			}
		}

		/// <summary>
		/// Same text in every section as AU and AUADL.
		/// </summary>
		public static class AUBNE
		{
			public static readonly RawSection Template;

			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			public static readonly RawSection Routes;

			public static readonly RawSection Ssl;

			public static readonly RawSection[] Sections;

			public static readonly IDictionary<string, RawSection> SectionByKey;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static AUBNE()
            {
                Template = new RawSection(new RawSectionMetadata("Template", "1f3c1b9fc090d10776deaf5a1e260292"), "Proto: UDP\r\nEntryPort: 53\r\nCipher: auto\r\nCompress: lz4\r\n\r\nVPNTimeout: 10\r\n\r\nSNIAutoDetect: True\r\nSNIODNSResolver: 203.0.113.77\r\nSNIODNSResolver: 203.0.113.78\r\nSNIFingerPrintMatcher: TLSv182018.yaml\r\n\r\nums1:198.18.1.2?udp://{userProfileModel.LogicalServerName}/tcp\r\nums2:198.18.2.2?tcp://{userProfileModel.LogicalServerName}/tcp&tls\r\nums3:[fd00::2:89:e11:41d7]?tcp://{userProfileModel.LogicalServerName}/tcp&tls&dnssec\r\n\r\nups1:198.18.1.3?udp://{userProfileModel.LogicalServerName}/tcp\r\nups2:198.18.1.4?tcp://{userProfileModel.LogicalServerName}/tcp&tls");
                Snis = new RawSection(new RawSectionMetadata("Snis", "1f3c1b9fc090d10776deaf5a1e260292"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "99914b932bd37a50b983c5e7c90ae93b"), "");
                // Same text as AU and AUADL.
                Routes = new RawSection(new RawSectionMetadata("Routes", "1f3c1b9fc090d10776deaf5a1e260292"), "[Server]\r\ntcp:natt\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\n\r\n[Server]\r\nudp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "99914b932bd37a50b983c5e7c90ae93b"), "failLimit=3\r\nbanTime=1200");
                Sections = new RawSection[5]
				{
					Template,
					Snis,
					Patterns,
					Routes,
					Ssl
				};
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
				{
				    {
				        "Template",
				        Template
				    },
				    {
				        "Snis",
				        Snis
				    },
				    {
				        "Patterns",
				        Patterns
				    },
				    {
				        "Routes",
				        Routes
				    },
				    {
				        "Ssl",
				        Ssl
				    }
				};
			}
		}

		/// <summary>
		/// Differs from OP only in its Routes text, which has one block instead of two.
		/// </summary>
		public static class AUMEL
		{
			public static readonly RawSection Template;

			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			public static readonly RawSection Routes;

			public static readonly RawSection Ssl;

			public static readonly RawSection[] Sections;

			public static readonly IDictionary<string, RawSection> SectionByKey;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static AUMEL()
			{
                Template = new RawSection(new RawSectionMetadata("Template", "1f3c1b9fc090d10776deaf5a1e260292"), "Proto: UDP\r\nEntryPort: 53\r\nCipher: auto\r\nCompress: lz4\r\n\r\nVPNTimeout: 10\r\n\r\nSNIAutoDetect: True\r\nSNIODNSResolver: 203.0.113.77\r\nSNIODNSResolver: 203.0.113.78\r\nSNIFingerPrintMatcher: TLSv182018.yaml\r\n\r\nums1:198.18.1.2?udp://{userProfileModel.LogicalServerName}/tcp\r\nums2:198.18.2.2?tcp://{userProfileModel.LogicalServerName}/tcp&tls\r\nums3:[fd00::2:89:e11:41d7]?tcp://{userProfileModel.LogicalServerName}/tcp&tls&dnssec\r\n\r\nups1:198.18.1.3?udp://{userProfileModel.LogicalServerName}/tcp\r\nups2:198.18.1.4?tcp://{userProfileModel.LogicalServerName}/tcp&tls");
                Snis = new RawSection(new RawSectionMetadata("Snis", "1f3c1b9fc090d10776deaf5a1e260292"), "");
                Patterns = new RawSection(new RawSectionMetadata("Patterns", "99914b932bd37a50b983c5e7c90ae93b"), "");
                // Holds a single tcp [Server]/[Options] block with no udp block, and unlike the
                // two-block texts it ends with a trailing CRLF.
                Routes = new RawSection(new RawSectionMetadata("Routes", "1f3c1b9fc090d10776deaf5a1e260292"), "[Server]\r\ntcp:!\r\n[Options]\r\ntunnelInterface = xx.xx.xx.x\r\n");
                Ssl = new RawSection(new RawSectionMetadata("Ssl", "99914b932bd37a50b983c5e7c90ae93b"), "failLimit=3\r\nbanTime=1200");
                // The array still has five entries; only the content of Routes is shorter here.
                Sections = new RawSection[5]
				{
					Template,
					Snis,
					Patterns,
					Routes,
					Ssl
				};
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
				{
				    {
				        "Template",
				        Template
				    },
				    {
				        "Snis",
				        Snis
				    },
				    {
				        "Patterns",
				        Patterns
				    },
				    {
				        "Routes",
				        Routes
				    },
				    {
				        "Ssl",
				        Ssl
				    }
				};
			}
		}

		public static partial class AUPER
		{
			/// <summary>
			/// Same seven static readonly fields as the other region classes, so code that reads
			/// Template, Sections or SectionByKey works the same way for this region.
			/// </summary>
			public static readonly RawSection Template;

			public static readonly RawSection Snis;

			public static readonly RawSection Patterns;

			public static readonly RawSection Routes;

			public static readonly RawSection Ssl;

			/// <summary>
			/// Follows the same five-entry array shape as the other regions.
			/// </summary>
			public static readonly RawSection[] Sections;

			/// <summary>
			/// Follows the same name-keyed IDictionary shape as the other regions.
			/// </summary>
			public static readonly IDictionary<string, RawSection> SectionByKey;
		}
	}
}
