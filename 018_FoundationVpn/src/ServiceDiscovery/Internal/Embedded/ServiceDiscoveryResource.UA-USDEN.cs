/*
 * Holds per-region sets of embedded configuration text, one static class per region code, each
 * exposing five named RawSection values plus an ordered array and a case-insensitive lookup over
 * the same objects. Each RawSection pairs a RawSectionMetadata (a key such as "ROUTES" and a
 * second string) with a separate payload string, and both are passed to the constructors
 * unchanged. Every class is filled by its own static constructor, so the runtime builds a region's
 * sections once, on first touch of that class, and other regions stay unbuilt. Across the classes
 * shown, only the Routes payload differs between regions.
 */
namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	internal static partial class ServiceDiscoveryResource
	{
		public static partial class UA
		{
			/// <summary>
			/// The runtime runs this type initializer at most once, before the first read of any UA
			/// static member, and blocks other threads until it finishes. NoInlining keeps it as a
			/// separate method rather than folding its body into a caller. If any constructor call
			/// here throws, later uses of UA fail with TypeInitializationException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static UA()
			{
				// The Template, Snis, Patterns and Ssl arguments are character-for-character the
				// same in every region class here. A change to one of them has to be repeated in
				// each class to keep the regions in step.
				Template = new RawSection(new RawSectionMetadata("TEMPLATE", "#"), "ZM40EJlgv8sSLQKMI0/PtcpuLShuMd655qNx5ZQTqTumGOGlJl2KfpIsb9fTI8UAP192tc6TgvIWagvMVEJu4Y7R8a/AG8ntwAB40VMvjKwzR2fDw+SkcS/sCE1Nfj990Wm/wLxUrlKe2ivwtplHBpKCuCqEFT8d4Oc+3yBaWb+jRCn7oU4gHhhDldjIAdBuOuiBurvGBJFmvFT/Ro+CYw==");
				// The metadata's second argument reads as a regular expression that matches any
				// line containing an asterisk: "*.a.b" matches and "a.b" does not. Whether it is
				// applied as a regex depends on RawSectionMetadata.
				Snis = new RawSection(new RawSectionMetadata("SNIs", "^.*\\*.*$"), "28yENtWW3oxj5Tmv4zFya3mKXh0ngKBzjuw/nRQuzJ4KFtOMsOKsQMQVPEX1vTd3AKrDHa97AIGkHAspryUmBQiSaEwsA82P0tMAcgSLlo1SiK4dZv0fPbwkJqtuwDwTK97tw5XEVdwdAzs6SD0fkZ+BtI9NJjqToBOcvfXewdSvDdm3le930WD9m2VPQS9IDSg=");
				// This metadata string holds two expressions joined by "\r\n", so a reader that
				// splits on lines sees two entries. A reader splitting only on "\n" would keep a
				// trailing "\r" on the first entry.
				Patterns = new RawSection(new RawSectionMetadata("PATTERNS", "^.*\\.(speedtest\\.performance\\.zone|.*\\.performance\\.zone)$\r\n^.*\\.internal-hosts\\.example$"), "D8kOU1jLx5Vyefc/TtS1Nkoh/s1CjXZ6EyKXeKxmOXhK4TUsIRezRZf9Ix+FkkkXfZdxT+2OMALV1REOJIWDWmY1yUuHohsu9yrd/kbaqaWUIEIQLuTPJcO1SkH9U2s+o+9PB8cky9Zz70AEnG3EzG5YpkqEJdx4vh8Q0njIE9HHHqq6TI/mg7At8kN7rjgydjhUzOTGjenavX5m7erRxw==");
				// The metadata lists two CIDR blocks separated by "\r\n", and that text is the
				// same in every class. A /16 covers 2^16 = 65,536 addresses and a /20 covers 2^12
				// = 4,096. The payload string is the one value that differs from region to region.
				Routes = new RawSection(new RawSectionMetadata("ROUTES", "82.165.0.0/16\r\n85.195.64.0/20"), "5KMlYYoHzOiPqQaERxL6pWdEujitRFwb9iZXM7xO+56JAv2+VgQ5gR7UMIhCfmW7/O4moqva7youRzNSFjtnjgUq5/tB65Dv+1GVIQz8QPbUo30cDFBLHeOD+0EMGM7i4Q3Hw59YznzA9GijAK373tB1nK8Sb3FhW+BUiwp8KzacmP/mpNNElcvY7yRH7ELR/+c0QHnODtEJcickIC4MGEei4HOypvqectYLvFBvFw6YUkc4FxCy+pLXfDYNsAJZ5f3e26w3P8ADYVxqM5MEaW6GNoAIbAV6SAYvBAMXcTze7HTzeys=");
				// The second metadata argument is not key-like text; both strings go to the
				// constructors as given.
				Ssl = new RawSection(new RawSectionMetadata("SSL", "iimVXO5rBxGN/A6u6f964Fb2ThC0MnusC+e3gXuCrula2GriTVATawN2wzJb40k7jAy+BLA2/jStQi3XxO8zxCwDsqr6cuZfrbLG3k8qrRA="), "6nkhKkl7261O1hmWOROUOZgecJTcdbfJ5iZ8N4mvlwV5AZ0RQ5SNzk8VoCVt93+pQowBwBBOj9Z7pkDPLbniecWVVsocJ7UKmUHvjmPEtoU=");
				// This line must come after the five assignments above. Otherwise the array would
				// capture null for any field not yet set. The index order (0 Template through 4
				// Ssl) is the order callers see when they iterate.
				Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
				// OrdinalIgnoreCase lets "snis", "SNIS" and "SNIs" all find Snis. With
				// indexer-style initializers, a repeated key replaces the earlier entry instead of
				// throwing. Each key here repeats the first argument of the matching metadata, so
				// the two spellings need to be changed together.
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["TEMPLATE"] = Template, ["SNIs"] = Snis, ["PATTERNS"] = Patterns, ["ROUTES"] = Routes, ["SSL"] = Ssl };
			}
		}

		/// <summary>
		/// Same layout and same construction steps as UA. Only the Routes payload in the static
		/// constructor differs.
		/// </summary>
		public static class US
		{
			/// <summary>
			/// Readonly, so only US's static constructor can assign these fields. After it runs,
			/// each field keeps the same RawSection instance for the life of the process.
			/// </summary>
			public static readonly RawSection Template;
			public static readonly RawSection Snis;
			public static readonly RawSection Patterns;
			public static readonly RawSection Routes;
			public static readonly RawSection Ssl;
			/// <summary>
			/// Readonly fixes only the array reference. A caller can still overwrite an element,
			/// and every other reader of Sections would then see that change.
			/// </summary>
			public static readonly RawSection[] Sections;
			/// <summary>
			/// Declared as IDictionary but backed by a writable Dictionary. Adding or removing
			/// entries through this reference changes the lookup for all readers. The named fields
			/// above would still point at the original objects.
			/// </summary>
			public static readonly IDictionary<string, RawSection> SectionByKey;
	
			/// <summary>
			/// Runs once, on the first access to any static member of US. Touching US does not
			/// initialize UA or any other region class.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static US()
			{
				Template = new RawSection(new RawSectionMetadata("TEMPLATE", "#"), "ZM40EJlgv8sSLQKMI0/PtcpuLShuMd655qNx5ZQTqTumGOGlJl2KfpIsb9fTI8UAP192tc6TgvIWagvMVEJu4Y7R8a/AG8ntwAB40VMvjKwzR2fDw+SkcS/sCE1Nfj990Wm/wLxUrlKe2ivwtplHBpKCuCqEFT8d4Oc+3yBaWb+jRCn7oU4gHhhDldjIAdBuOuiBurvGBJFmvFT/Ro+CYw==");
				Snis = new RawSection(new RawSectionMetadata("SNIs", "^.*\\*.*$"), "28yENtWW3oxj5Tmv4zFya3mKXh0ngKBzjuw/nRQuzJ4KFtOMsOKsQMQVPEX1vTd3AKrDHa97AIGkHAspryUmBQiSaEwsA82P0tMAcgSLlo1SiK4dZv0fPbwkJqtuwDwTK97tw5XEVdwdAzs6SD0fkZ+BtI9NJjqToBOcvfXewdSvDdm3le930WD9m2VPQS9IDSg=");
				Patterns = new RawSection(new RawSectionMetadata("PATTERNS", "^.*\\.(speedtest\\.performance\\.zone|.*\\.performance\\.zone)$\r\n^.*\\.internal-hosts\\.example$"), "D8kOU1jLx5Vyefc/TtS1Nkoh/s1CjXZ6EyKXeKxmOXhK4TUsIRezRZf9Ix+FkkkXfZdxT+2OMALV1REOJIWDWmY1yUuHohsu9yrd/kbaqaWUIEIQLuTPJcO1SkH9U2s+o+9PB8cky9Zz70AEnG3EzG5YpkqEJdx4vh8Q0njIE9HHHqq6TI/mg7At8kN7rjgydjhUzOTGjenavX5m7erRxw==");
				// The US Routes payload, paired with the same route metadata that every other
				// class uses.
				Routes = new RawSection(new RawSectionMetadata("ROUTES", "82.165.0.0/16\r\n85.195.64.0/20"), "obBOv0ErTPH7d9QEFBwSvlGpe0DdTvZgnqBolV4PKCcBMpEwtYipfR4pDZgM9WJTARPLXC1fQlmFAus5HAcbf+v8A7b2ZOhfYHPgVI7GI2FCHUGvzNVnhbfcEYXVSGZWAPHr/Cm44RfAcfLe/bHVdw2N3Jg9JMlIRJz35FkcWBfR/CaCcL4yn/PJOgFOjez5JI/m3TxHkrKzzZyDqRZV/z/OQBt/9a+tFAs9CaYRxJuqtN6o8WnFFcYFn08SJtm1Uq5//2S9vE2eCSE4ssmP32kPgOwuJIZ/+id+v8L50OB2EjQNRwQkjLfzDIhGmcfmhqNPMucvGKmLxMp7uKOK69Q=");
				Ssl = new RawSection(new RawSectionMetadata("SSL", "iimVXO5rBxGN/A6u6f964Fb2ThC0MnusC+e3gXuCrula2GriTVATawN2wzJb40k7jAy+BLA2/jStQi3XxO8zxCwDsqr6cuZfrbLG3k8qrRA="), "6nkhKkl7261O1hmWOROUOZgecJTcdbfJ5iZ8N4mvlwV5AZ0RQ5SNzk8VoCVt93+pQowBwBBOj9Z7pkDPLbniecWVVsocJ7UKmUHvjmPEtoU=");
				// Same ordering rule as in UA. Build the array only after all five fields hold
				// their sections.
				Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
				// The keys and comparer match UA exactly, so a lookup string that works for one
				// region works for every region shown.
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["TEMPLATE"] = Template, ["SNIs"] = Snis, ["PATTERNS"] = Patterns, ["ROUTES"] = Routes, ["SSL"] = Ssl };
			}
		}

		/// <summary>
		/// Third region class with the same five sections. Its construction mirrors US step for
		/// step.
		/// </summary>
		public static class USOPT
		{
			public static readonly RawSection Template;
			public static readonly RawSection Snis;
			public static readonly RawSection Patterns;
			public static readonly RawSection Routes;
			public static readonly RawSection Ssl;
			public static readonly RawSection[] Sections;
			public static readonly IDictionary<string, RawSection> SectionByKey;
	
			/// <summary>
			/// Initializes USOPT lazily and independently. Code that reads only USOPT never pays
			/// for building the other regions.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static USOPT()
			{
				Template = new RawSection(new RawSectionMetadata("TEMPLATE", "#"), "ZM40EJlgv8sSLQKMI0/PtcpuLShuMd655qNx5ZQTqTumGOGlJl2KfpIsb9fTI8UAP192tc6TgvIWagvMVEJu4Y7R8a/AG8ntwAB40VMvjKwzR2fDw+SkcS/sCE1Nfj990Wm/wLxUrlKe2ivwtplHBpKCuCqEFT8d4Oc+3yBaWb+jRCn7oU4gHhhDldjIAdBuOuiBurvGBJFmvFT/Ro+CYw==");
				Snis = new RawSection(new RawSectionMetadata("SNIs", "^.*\\*.*$"), "28yENtWW3oxj5Tmv4zFya3mKXh0ngKBzjuw/nRQuzJ4KFtOMsOKsQMQVPEX1vTd3AKrDHa97AIGkHAspryUmBQiSaEwsA82P0tMAcgSLlo1SiK4dZv0fPbwkJqtuwDwTK97tw5XEVdwdAzs6SD0fkZ+BtI9NJjqToBOcvfXewdSvDdm3le930WD9m2VPQS9IDSg=");
				Patterns = new RawSection(new RawSectionMetadata("PATTERNS", "^.*\\.(speedtest\\.performance\\.zone|.*\\.performance\\.zone)$\r\n^.*\\.internal-hosts\\.example$"), "D8kOU1jLx5Vyefc/TtS1Nkoh/s1CjXZ6EyKXeKxmOXhK4TUsIRezRZf9Ix+FkkkXfZdxT+2OMALV1REOJIWDWmY1yUuHohsu9yrd/kbaqaWUIEIQLuTPJcO1SkH9U2s+o+9PB8cky9Zz70AEnG3EzG5YpkqEJdx4vh8Q0njIE9HHHqq6TI/mg7At8kN7rjgydjhUzOTGjenavX5m7erRxw==");
				// USOPT's own Routes payload. Both the metadata key and the CIDR text are the same
				// as in the other classes.
				Routes = new RawSection(new RawSectionMetadata("ROUTES", "82.165.0.0/16\r\n85.195.64.0/20"), "x3SzwjoEhJF+Ik5myzyfjkfaLADX82iOponEaqlApu3JJP6ypkwJzdIBAoHgcNL5Qiqk9180bBltZtTEvU66jcH+tV3sYZLSAzWKXkyO0JAlMUIWRdA7n5ZFhr4gO+AXAb45nnI61Jhu50UwXEc5yNWqIUiPYFLDCKVL9u9QopRyupXg5eNdRXlLWzdUJBDyy0ZL3NH/fOFlqXvN9dwWtopDbBQA0t3Xxi325/FSJVZbNNTIzq6RbevFBJd9vu93XAQK5NhqaRghVpwClUSU6ytSw0LH1t3TJ006+dDEgYMKd+Json+3xs3h2/KNRApCZROGOrdZXgD+Dys3iNPArQ==");
				Ssl = new RawSection(new RawSectionMetadata("SSL", "iimVXO5rBxGN/A6u6f964Fb2ThC0MnusC+e3gXuCrula2GriTVATawN2wzJb40k7jAy+BLA2/jStQi3XxO8zxCwDsqr6cuZfrbLG3k8qrRA="), "6nkhKkl7261O1hmWOROUOZgecJTcdbfJ5iZ8N4mvlwV5AZ0RQ5SNzk8VoCVt93+pQowBwBBOj9Z7pkDPLbniecWVVsocJ7UKmUHvjmPEtoU=");
				// The array and the dictionary reference the same RawSection objects as the
				// fields, so Sections[3] and SectionByKey["routes"] are both Routes.
				Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["TEMPLATE"] = Template, ["SNIs"] = Snis, ["PATTERNS"] = Patterns, ["ROUTES"] = Routes, ["SSL"] = Ssl };
			}
		}

		/// <summary>
		/// Region class following the shared pattern, with a Routes payload of its own.
		/// </summary>
		public static class USATL
		{
			public static readonly RawSection Template;
			public static readonly RawSection Snis;
			public static readonly RawSection Patterns;
			public static readonly RawSection Routes;
			public static readonly RawSection Ssl;
			public static readonly RawSection[] Sections;
			public static readonly IDictionary<string, RawSection> SectionByKey;
	
			/// <summary>
			/// Executes once per process. An exception thrown here leaves USATL unusable for later
			/// callers.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static USATL()
			{
				Template = new RawSection(new RawSectionMetadata("TEMPLATE", "#"), "ZM40EJlgv8sSLQKMI0/PtcpuLShuMd655qNx5ZQTqTumGOGlJl2KfpIsb9fTI8UAP192tc6TgvIWagvMVEJu4Y7R8a/AG8ntwAB40VMvjKwzR2fDw+SkcS/sCE1Nfj990Wm/wLxUrlKe2ivwtplHBpKCuCqEFT8d4Oc+3yBaWb+jRCn7oU4gHhhDldjIAdBuOuiBurvGBJFmvFT/Ro+CYw==");
				Snis = new RawSection(new RawSectionMetadata("SNIs", "^.*\\*.*$"), "28yENtWW3oxj5Tmv4zFya3mKXh0ngKBzjuw/nRQuzJ4KFtOMsOKsQMQVPEX1vTd3AKrDHa97AIGkHAspryUmBQiSaEwsA82P0tMAcgSLlo1SiK4dZv0fPbwkJqtuwDwTK97tw5XEVdwdAzs6SD0fkZ+BtI9NJjqToBOcvfXewdSvDdm3le930WD9m2VPQS9IDSg=");
				Patterns = new RawSection(new RawSectionMetadata("PATTERNS", "^.*\\.(speedtest\\.performance\\.zone|.*\\.performance\\.zone)$\r\n^.*\\.internal-hosts\\.example$"), "D8kOU1jLx5Vyefc/TtS1Nkoh/s1CjXZ6EyKXeKxmOXhK4TUsIRezRZf9Ix+FkkkXfZdxT+2OMALV1REOJIWDWmY1yUuHohsu9yrd/kbaqaWUIEIQLuTPJcO1SkH9U2s+o+9PB8cky9Zz70AEnG3EzG5YpkqEJdx4vh8Q0njIE9HHHqq6TI/mg7At8kN7rjgydjhUzOTGjenavX5m7erRxw==");
				// The USATL Routes payload. It is the only argument in this constructor that
				// differs from UA.
				Routes = new RawSection(new RawSectionMetadata("ROUTES", "82.165.0.0/16\r\n85.195.64.0/20"), "UqG46XeWEOY0eygquEDAqJ+6c244fasz75UsIc8j9XkvUwHuXruRnxs4yvWusehikU6zrNGAX8AMMRf4c5vMYNFbFgXP9P+FzyVe3ogxbgU+xFSl3jRLmVgAArOC3YY3OXslWO+cEIiT4skJIV+xqfBCX7MU3yhYTwKWBiMfix8FLEscbIZVA/hG7ohoXZlo+8eBuje5yMztCYui2NRSPbf2cq3W7yYhqAfIKd3qtxmwIPrm4LEO/xNl0iMzJSDJNbjtpo4brTwUz+Wd9wXYhvK3prCm/ylaf5ZaFFbFgSvkqoCmXFBdXUDZtdb7qs9jztZ5gMewiPoB8O0xIXbTNg==");
				Ssl = new RawSection(new RawSectionMetadata("SSL", "iimVXO5rBxGN/A6u6f964Fb2ThC0MnusC+e3gXuCrula2GriTVATawN2wzJb40k7jAy+BLA2/jStQi3XxO8zxCwDsqr6cuZfrbLG3k8qrRA="), "6nkhKkl7261O1hmWOROUOZgecJTcdbfJ5iZ8N4mvlwV5AZ0RQ5SNzk8VoCVt93+pQowBwBBOj9Z7pkDPLbniecWVVsocJ7UKmUHvjmPEtoU=");
				Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["TEMPLATE"] = Template, ["SNIs"] = Snis, ["PATTERNS"] = Patterns, ["ROUTES"] = Routes, ["SSL"] = Ssl };
			}
		}

		/// <summary>
		/// Region class with the same seven static members as its siblings.
		/// </summary>
		public static class USBOS
		{
			public static readonly RawSection Template;
			public static readonly RawSection Snis;
			public static readonly RawSection Patterns;
			public static readonly RawSection Routes;
			public static readonly RawSection Ssl;
			public static readonly RawSection[] Sections;
			public static readonly IDictionary<string, RawSection> SectionByKey;
	
			/// <summary>
			/// Builds USBOS on first access, in the same order: the five sections first, then the
			/// array, then the lookup.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static USBOS()
			{
				Template = new RawSection(new RawSectionMetadata("TEMPLATE", "#"), "ZM40EJlgv8sSLQKMI0/PtcpuLShuMd655qNx5ZQTqTumGOGlJl2KfpIsb9fTI8UAP192tc6TgvIWagvMVEJu4Y7R8a/AG8ntwAB40VMvjKwzR2fDw+SkcS/sCE1Nfj990Wm/wLxUrlKe2ivwtplHBpKCuCqEFT8d4Oc+3yBaWb+jRCn7oU4gHhhDldjIAdBuOuiBurvGBJFmvFT/Ro+CYw==");
				Snis = new RawSection(new RawSectionMetadata("SNIs", "^.*\\*.*$"), "28yENtWW3oxj5Tmv4zFya3mKXh0ngKBzjuw/nRQuzJ4KFtOMsOKsQMQVPEX1vTd3AKrDHa97AIGkHAspryUmBQiSaEwsA82P0tMAcgSLlo1SiK4dZv0fPbwkJqtuwDwTK97tw5XEVdwdAzs6SD0fkZ+BtI9NJjqToBOcvfXewdSvDdm3le930WD9m2VPQS9IDSg=");
				Patterns = new RawSection(new RawSectionMetadata("PATTERNS", "^.*\\.(speedtest\\.performance\\.zone|.*\\.performance\\.zone)$\r\n^.*\\.internal-hosts\\.example$"), "D8kOU1jLx5Vyefc/TtS1Nkoh/s1CjXZ6EyKXeKxmOXhK4TUsIRezRZf9Ix+FkkkXfZdxT+2OMALV1REOJIWDWmY1yUuHohsu9yrd/kbaqaWUIEIQLuTPJcO1SkH9U2s+o+9PB8cky9Zz70AEnG3EzG5YpkqEJdx4vh8Q0njIE9HHHqq6TI/mg7At8kN7rjgydjhUzOTGjenavX5m7erRxw==");
				// USBOS-specific Routes payload over the shared CIDR metadata.
				Routes = new RawSection(new RawSectionMetadata("ROUTES", "82.165.0.0/16\r\n85.195.64.0/20"), "Ny1JBwJmJHKO9ouJLfYv/WVDG8ofTWwYY/ffyHcjrNO+9ybbc8/k7O8k/7jP91FArYnPd1roBUkMCQSZdF8189uVK9SzbProKvtL+Aw4FPPhAq9MnP8Qk5sWlWI5k1phMTSWx2xhbFkdRW3oMqHgOLism9Q148ouEBnBNYHMjMyN812uQXeY6D6H8wAL8AzDmth4J2eBVlE5Q+xFntkJmbjrYoCaPkBvdWAmzNSR6Knm9R+6Rkzbye8SY5HpAeHGVIochWI9wd2uGG3Pp7eff2Rvz3WTHsaP+kBdhwQCshbgn1x+gZk9fL28Wxz/K+DTjA+KHd0r+VsG+ff3kcdhFQ==");
				Ssl = new RawSection(new RawSectionMetadata("SSL", "iimVXO5rBxGN/A6u6f964Fb2ThC0MnusC+e3gXuCrula2GriTVATawN2wzJb40k7jAy+BLA2/jStQi3XxO8zxCwDsqr6cuZfrbLG3k8qrRA="), "6nkhKkl7261O1hmWOROUOZgecJTcdbfJ5iZ8N4mvlwV5AZ0RQ5SNzk8VoCVt93+pQowBwBBOj9Z7pkDPLbniecWVVsocJ7UKmUHvjmPEtoU=");
				Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["TEMPLATE"] = Template, ["SNIs"] = Snis, ["PATTERNS"] = Patterns, ["ROUTES"] = Routes, ["SSL"] = Ssl };
			}
		}

		/// <summary>
		/// Region class following the shared five-section layout.
		/// </summary>
		public static class USCLT
		{
			public static readonly RawSection Template;
			public static readonly RawSection Snis;
			public static readonly RawSection Patterns;
			public static readonly RawSection Routes;
			public static readonly RawSection Ssl;
			public static readonly RawSection[] Sections;
			public static readonly IDictionary<string, RawSection> SectionByKey;
	
			/// <summary>
			/// The type initializer for USCLT. It is independent of the other classes'
			/// initializers.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static USCLT()
			{
				Template = new RawSection(new RawSectionMetadata("TEMPLATE", "#"), "ZM40EJlgv8sSLQKMI0/PtcpuLShuMd655qNx5ZQTqTumGOGlJl2KfpIsb9fTI8UAP192tc6TgvIWagvMVEJu4Y7R8a/AG8ntwAB40VMvjKwzR2fDw+SkcS/sCE1Nfj990Wm/wLxUrlKe2ivwtplHBpKCuCqEFT8d4Oc+3yBaWb+jRCn7oU4gHhhDldjIAdBuOuiBurvGBJFmvFT/Ro+CYw==");
				Snis = new RawSection(new RawSectionMetadata("SNIs", "^.*\\*.*$"), "28yENtWW3oxj5Tmv4zFya3mKXh0ngKBzjuw/nRQuzJ4KFtOMsOKsQMQVPEX1vTd3AKrDHa97AIGkHAspryUmBQiSaEwsA82P0tMAcgSLlo1SiK4dZv0fPbwkJqtuwDwTK97tw5XEVdwdAzs6SD0fkZ+BtI9NJjqToBOcvfXewdSvDdm3le930WD9m2VPQS9IDSg=");
				Patterns = new RawSection(new RawSectionMetadata("PATTERNS", "^.*\\.(speedtest\\.performance\\.zone|.*\\.performance\\.zone)$\r\n^.*\\.internal-hosts\\.example$"), "D8kOU1jLx5Vyefc/TtS1Nkoh/s1CjXZ6EyKXeKxmOXhK4TUsIRezRZf9Ix+FkkkXfZdxT+2OMALV1REOJIWDWmY1yUuHohsu9yrd/kbaqaWUIEIQLuTPJcO1SkH9U2s+o+9PB8cky9Zz70AEnG3EzG5YpkqEJdx4vh8Q0njIE9HHHqq6TI/mg7At8kN7rjgydjhUzOTGjenavX5m7erRxw==");
				// USCLT's Routes payload. The other four sections are the same text as in every
				// other region.
				Routes = new RawSection(new RawSectionMetadata("ROUTES", "82.165.0.0/16\r\n85.195.64.0/20"), "g1Qb+FG6WOcXZkEh9KJiR3zr6gwHHuDJOcDk97cr5Wgjgo14Zisrb/y+FJn1fLVqBo7xEB20tTu0DBGPP/D2YLKRcUZHrYqzCuON1JCEAxhl81L1nUjb0b42ASGlIB+ndCxjhBEM9zurgzD/tic4SBPJXUL3TpZEFFUZCIpuR72lmEbkwdAnulVpKv83ntECX7w/+KL9fOf3EyU+adi6Djct4G4IuISVdEBp4C2WGrD6SUmUbcc45O0DVUHPk8wYSEItoTzCFmeqQt1P63q25oqRGolYp/p9uxzpxelJrD5+XIlOefzRIQ56P2I6DI6uuQ72S2fD6or7y0mgsDoK5A==");
				Ssl = new RawSection(new RawSectionMetadata("SSL", "iimVXO5rBxGN/A6u6f964Fb2ThC0MnusC+e3gXuCrula2GriTVATawN2wzJb40k7jAy+BLA2/jStQi3XxO8zxCwDsqr6cuZfrbLG3k8qrRA="), "6nkhKkl7261O1hmWOROUOZgecJTcdbfJ5iZ8N4mvlwV5AZ0RQ5SNzk8VoCVt93+pQowBwBBOj9Z7pkDPLbniecWVVsocJ7UKmUHvjmPEtoU=");
				// Keeps Routes at index 3, as in every class, so index-based readers get the same
				// section in any region.
				Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["TEMPLATE"] = Template, ["SNIs"] = Snis, ["PATTERNS"] = Patterns, ["ROUTES"] = Routes, ["SSL"] = Ssl };
			}
		}

		/// <summary>
		/// Region class with the standard fields and initialization.
		/// </summary>
		public static class USCHI
		{
			public static readonly RawSection Template;
			public static readonly RawSection Snis;
			public static readonly RawSection Patterns;
			public static readonly RawSection Routes;
			public static readonly RawSection Ssl;
			public static readonly RawSection[] Sections;
			public static readonly IDictionary<string, RawSection> SectionByKey;
	
			/// <summary>
			/// Runs once, before the first read of a USCHI static member.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static USCHI()
			{
				Template = new RawSection(new RawSectionMetadata("TEMPLATE", "#"), "ZM40EJlgv8sSLQKMI0/PtcpuLShuMd655qNx5ZQTqTumGOGlJl2KfpIsb9fTI8UAP192tc6TgvIWagvMVEJu4Y7R8a/AG8ntwAB40VMvjKwzR2fDw+SkcS/sCE1Nfj990Wm/wLxUrlKe2ivwtplHBpKCuCqEFT8d4Oc+3yBaWb+jRCn7oU4gHhhDldjIAdBuOuiBurvGBJFmvFT/Ro+CYw==");
				Snis = new RawSection(new RawSectionMetadata("SNIs", "^.*\\*.*$"), "28yENtWW3oxj5Tmv4zFya3mKXh0ngKBzjuw/nRQuzJ4KFtOMsOKsQMQVPEX1vTd3AKrDHa97AIGkHAspryUmBQiSaEwsA82P0tMAcgSLlo1SiK4dZv0fPbwkJqtuwDwTK97tw5XEVdwdAzs6SD0fkZ+BtI9NJjqToBOcvfXewdSvDdm3le930WD9m2VPQS9IDSg=");
				Patterns = new RawSection(new RawSectionMetadata("PATTERNS", "^.*\\.(speedtest\\.performance\\.zone|.*\\.performance\\.zone)$\r\n^.*\\.internal-hosts\\.example$"), "D8kOU1jLx5Vyefc/TtS1Nkoh/s1CjXZ6EyKXeKxmOXhK4TUsIRezRZf9Ix+FkkkXfZdxT+2OMALV1REOJIWDWmY1yUuHohsu9yrd/kbaqaWUIEIQLuTPJcO1SkH9U2s+o+9PB8cky9Zz70AEnG3EzG5YpkqEJdx4vh8Q0njIE9HHHqq6TI/mg7At8kN7rjgydjhUzOTGjenavX5m7erRxw==");
				// USCHI's Routes payload, the only region-specific value in this constructor.
				Routes = new RawSection(new RawSectionMetadata("ROUTES", "82.165.0.0/16\r\n85.195.64.0/20"), "7ZfXI6DND57/0nE2sXNSDlF/0P+MjWur53g7M/rOV236YpSDbSXFIdaLKDqruveT2QFRIPhhKLjM/XjbtJflf0fCzcDIM4cVOYFRFlrsQq6YKH3l6V32/TcfPT6v8sG433VOMSfB9c0+hrh/+usgY+tsdIKVUd1khP5V4uXQTZbsBqOSQ459h1CACXBKhsxfwGbdq/QUh3RQLMVZll5uYIQIImQZ3pIN5s5KNa8LpHsZeaRQS+8ipgvSCj+nivF7PigmiN9FTE56JzqYr378M8e0ynKGRs0vt7sMAkbmQRTzwrPvJw4k8Ojfzsj37k5um84fQd1r03fiFLigbuVT0SwA6YRGNg==");
				Ssl = new RawSection(new RawSectionMetadata("SSL", "iimVXO5rBxGN/A6u6f964Fb2ThC0MnusC+e3gXuCrula2GriTVATawN2wzJb40k7jAy+BLA2/jStQi3XxO8zxCwDsqr6cuZfrbLG3k8qrRA="), "6nkhKkl7261O1hmWOROUOZgecJTcdbfJ5iZ8N4mvlwV5AZ0RQ5SNzk8VoCVt93+pQowBwBBOj9Z7pkDPLbniecWVVsocJ7UKmUHvjmPEtoU=");
				Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["TEMPLATE"] = Template, ["SNIs"] = Snis, ["PATTERNS"] = Patterns, ["ROUTES"] = Routes, ["SSL"] = Ssl };
			}
		}

		/// <summary>
		/// Region class following the same pattern.
		/// </summary>
		public static class USDAL
		{
			public static readonly RawSection Template;
			public static readonly RawSection Snis;
			public static readonly RawSection Patterns;
			public static readonly RawSection Routes;
			public static readonly RawSection Ssl;
			public static readonly RawSection[] Sections;
			public static readonly IDictionary<string, RawSection> SectionByKey;
	
			/// <summary>
			/// Same initialization sequence as the sibling classes, applied to USDAL.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static USDAL()
			{
				Template = new RawSection(new RawSectionMetadata("TEMPLATE", "#"), "ZM40EJlgv8sSLQKMI0/PtcpuLShuMd655qNx5ZQTqTumGOGlJl2KfpIsb9fTI8UAP192tc6TgvIWagvMVEJu4Y7R8a/AG8ntwAB40VMvjKwzR2fDw+SkcS/sCE1Nfj990Wm/wLxUrlKe2ivwtplHBpKCuCqEFT8d4Oc+3yBaWb+jRCn7oU4gHhhDldjIAdBuOuiBurvGBJFmvFT/Ro+CYw==");
				Snis = new RawSection(new RawSectionMetadata("SNIs", "^.*\\*.*$"), "28yENtWW3oxj5Tmv4zFya3mKXh0ngKBzjuw/nRQuzJ4KFtOMsOKsQMQVPEX1vTd3AKrDHa97AIGkHAspryUmBQiSaEwsA82P0tMAcgSLlo1SiK4dZv0fPbwkJqtuwDwTK97tw5XEVdwdAzs6SD0fkZ+BtI9NJjqToBOcvfXewdSvDdm3le930WD9m2VPQS9IDSg=");
				Patterns = new RawSection(new RawSectionMetadata("PATTERNS", "^.*\\.(speedtest\\.performance\\.zone|.*\\.performance\\.zone)$\r\n^.*\\.internal-hosts\\.example$"), "D8kOU1jLx5Vyefc/TtS1Nkoh/s1CjXZ6EyKXeKxmOXhK4TUsIRezRZf9Ix+FkkkXfZdxT+2OMALV1REOJIWDWmY1yUuHohsu9yrd/kbaqaWUIEIQLuTPJcO1SkH9U2s+o+9PB8cky9Zz70AEnG3EzG5YpkqEJdx4vh8Q0njIE9HHHqq6TI/mg7At8kN7rjgydjhUzOTGjenavX5m7erRxw==");
				// The USDAL Routes payload. Metadata key and CIDR text are unchanged.
				Routes = new RawSection(new RawSectionMetadata("ROUTES", "82.165.0.0/16\r\n85.195.64.0/20"), "k2G82ZxfqjJEni7mySme7gVt5zMVuzrW93NpQDguahMyC+p8CvyfDw0KHD0/8v7SHR1sXw0olPyh5FT6auvy09Zyzy+L2BFR9JaV0y7vGgCRqSpJkzAQEKpqP4mrKKdES4LA27WavSSxJxnnexgkvDYjlKS6GJCD5k9ZUXNxal4srHCYVAK6A9CvhrqT8SuwxNBw+fCotVCWAq2hZiWs7fiHvumefxqj96PGuwYuJy0/K8IyINqteMw+3kP0Sm/To5OWADK3igMUWTHUskQrqCmJjYv9328yfGUAUrh4CoD6XibaUCJbVRlpOHZ2iVAN+Ow1NgMLu7J8/0dB9b9RPg==");
				Ssl = new RawSection(new RawSectionMetadata("SSL", "iimVXO5rBxGN/A6u6f964Fb2ThC0MnusC+e3gXuCrula2GriTVATawN2wzJb40k7jAy+BLA2/jStQi3XxO8zxCwDsqr6cuZfrbLG3k8qrRA="), "6nkhKkl7261O1hmWOROUOZgecJTcdbfJ5iZ8N4mvlwV5AZ0RQ5SNzk8VoCVt93+pQowBwBBOj9Z7pkDPLbniecWVVsocJ7UKmUHvjmPEtoU=");
				Sections = new RawSection[] { Template, Snis, Patterns, Routes, Ssl };
				// Case-insensitive lookup over the USDAL sections, built last so that every value
				// is already assigned.
				SectionByKey = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase) { ["TEMPLATE"] = Template, ["SNIs"] = Snis, ["PATTERNS"] = Patterns, ["ROUTES"] = Routes, ["SSL"] = Ssl };
			}
		}

		public static partial class USDEN
		{
			/// <summary>
			/// The same seven readonly members as the other region classes. Being readonly, they
			/// can be assigned only from a static constructor of USDEN.
			/// </summary>
			public static readonly RawSection Template;
			public static readonly RawSection Snis;
			public static readonly RawSection Patterns;
			public static readonly RawSection Routes;
			public static readonly RawSection Ssl;
			/// <summary>
			/// Follows the sibling convention: the five sections in Template, Snis, Patterns,
			/// Routes, Ssl order.
			/// </summary>
			public static readonly RawSection[] Sections;
			/// <summary>
			/// Typed like the siblings' lookup, so code written against one region's SectionByKey
			/// applies here unchanged.
			/// </summary>
			public static readonly IDictionary<string, RawSection> SectionByKey;
		}
	}
}
