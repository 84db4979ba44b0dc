/*
 * Fills every static table this partial class exposes, once, when the runtime first touches any
 * static member of the class. It builds a map from location code to section dictionary and a map
 * of named sections. It then builds the lists of discovery and API endpoints, and the list of
 * virtual locations with their child codes. The location codes tie the first map to
 * VirtualLocations, so a code added to one needs a matching edit in the other. Every field is
 * assigned inside this one constructor, so no caller can observe an unassigned table.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    internal static partial class ServiceDiscoveryResource
    {
        /// <summary>
        /// NoInlining keeps the constructor as a separate method that the JIT never folds into a
        /// caller. The type initializer still runs at most once, and it blocks other threads that
        /// touch the class until it finishes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ServiceDiscoveryResource()
        {
            // Keys are matched ignoring case, so "US" and "us" find the same entry. A duplicate
            // key, even one differing only in case, makes the indexer initializer overwrite
            // silently. Each key must equal a code in VirtualLocations below. A code missing here
            // has no sections to look up. Keys are not derived from the class names (for example
            // "uk" maps to GB and "audel" to AUADL), so look entries up by key and never rebuild a
            // key from a class name.
            // br, bg, ca (with its cities) and cl have no section classes in the tree, so no entry.
            SectionsByVirtualLocation = new Dictionary<string, IDictionary<string, RawSection>>(StringComparer.OrdinalIgnoreCase)
            {
                ["op"] = OP.SectionByKey, ["ar"] = AR.SectionByKey, ["dz"] = DZ.SectionByKey, ["am"] = AM.SectionByKey, ["au"] = AU.SectionByKey, ["audel"] = AUADL.SectionByKey, ["aubne"] = AUBNE.SectionByKey, ["aumel"] = AUMEL.SectionByKey, ["auper"] = AUPER.SectionByKey, ["ausyd"] = AUSYD.SectionByKey, ["at"] = AT.SectionByKey, ["az"] = AZ.SectionByKey, ["bs"] = BS.SectionByKey, ["by"] = BY.SectionByKey, ["bz"] = BZ.SectionByKey, ["be"] = BE.SectionByKey, ["ba"] = BA.SectionByKey, ["cn"] = CN.SectionByKey, ["co"] = CO.SectionByKey, ["cr"] = CR.SectionByKey, ["hr"] = HR.SectionByKey, ["kh"] = KH.SectionByKey, ["cz"] = CZ.SectionByKey, ["dk"] = DK.SectionByKey, ["ee"] = EE.SectionByKey, ["ec"] = EC.SectionByKey, ["eg"] = EG.SectionByKey, ["fi"] = FI.SectionByKey, ["fr"] = FR.SectionByKey, ["frmrs"] = FRPAR.SectionByKey, ["ge"] = GE.SectionByKey, ["gr"] = GR.SectionByKey, ["de"] = DE.SectionByKey, ["hk"] = HK.SectionByKey, ["hu"] = HU.SectionByKey, ["ie"] = IE.SectionByKey, ["id"] = ID.SectionByKey, ["il"] = IL.SectionByKey, ["im"] = IM.SectionByKey, ["in"] = IN.SectionByKey, ["is"] = IS.SectionByKey, ["it"] = IT.SectionByKey, ["itmil"] = ITMIL.SectionByKey, ["itrom"] = ITROM.SectionByKey, ["jp"] = JP.SectionByKey, ["kg"] = KG.SectionByKey, ["kz"] = KZ.SectionByKey, ["la"] = LA.SectionByKey, ["li"] = LI.SectionByKey, ["lt"] = LT.SectionByKey, ["lu"] = LU.SectionByKey, ["lv"] = LV.SectionByKey, ["me"] = ME.SectionByKey, ["mc"] = MC.SectionByKey, ["md"] = MD.SectionByKey, ["mt"] = MT.SectionByKey, ["mx"] = MX.SectionByKey, ["my"] = MY.SectionByKey, ["nl"] = NL.SectionByKey, ["no"] = NO.SectionByKey, ["np"] = NP.SectionByKey, ["nz"] = NZ.SectionByKey, ["pa"] = PA.SectionByKey, ["pe"] = PE.SectionByKey, ["ph"] = PH.SectionByKey, ["pk"] = PK.SectionByKey, ["pl"] = PL.SectionByKey, ["pt"] = PT.SectionByKey, ["ro"] = RO.SectionByKey, ["ru"] = RU.SectionByKey, ["sg"] = SG.SectionByKey, ["kr"] = KR.SectionByKey, ["es"] = ES.SectionByKey, ["eslci"] = ESBCN.SectionByKey, ["se"] = SE.SectionByKey, ["sk"] = SK.SectionByKey, ["za"] = ZA.SectionByKey, ["ch"] = CH.SectionByKey, ["th"] = TH.SectionByKey, ["tr"] = TR.SectionByKey, ["tw"] = TW.SectionByKey, ["ua"] = UA.SectionByKey, ["us"] = US.SectionByKey, ["usopt"] = USOPT.SectionByKey, ["usatl"] = USATL.SectionByKey, ["usbos"] = USBOS.SectionByKey, ["usclt"] = USCLT.SectionByKey, ["uschi"] = USCHI.SectionByKey, ["usdal"] = USDAL.SectionByKey, ["usden"] = USDEN.SectionByKey, ["ushou"] = USHOU.SectionByKey, ["usind"] = USIND.SectionByKey, ["usmci"] = USMCI.SectionByKey, ["uslas"] = USLAS.SectionByKey, ["uslax"] = USLAX.SectionByKey, ["usmia"] = USMIA.SectionByKey, ["usewr"] = USEWR.SectionByKey, ["usnyc"] = USNYC.SectionByKey, ["usphl"] = USPHL.SectionByKey, ["usphx"] = USPHX.SectionByKey, ["uspdx"] = USPDX.SectionByKey, ["usstl"] = USSTL.SectionByKey, ["ussfo"] = USSFO.SectionByKey, ["ussjc"] = USSJC.SectionByKey, ["ussea"] = USSEA.SectionByKey, ["uy"] = UY.SectionByKey, ["ae"] = AE.SectionByKey, ["uk"] = GB.SectionByKey, ["ukcvt"] = GBCVT.SectionByKey
            };
            
            // Each key here repeats the first RawSectionMetadata argument, so a new entry must
            // keep the key and that name equal. Lookups ignore case, so "_DEFAULTS" and
            // "_defaults" find the same section. A second entry whose key differs only in case
            // replaces the first without an error, as in the map above. This map holds only the
            // two named sections and is separate from the per-location dictionaries.
            Sections = new Dictionary<string, RawSection>(StringComparer.OrdinalIgnoreCase)
            {
                ["analogicsInc"] = new RawSection(
                    new RawSectionMetadata("analogicsInc", "FoundationVpn.DataStore.Keycastle.analogicsInc.zml"),
                    ""),
                ["_defaults"] = new RawSection(
                    new RawSectionMetadata("_defaults", "FoundationVpn.DataStore.Keycastle._defaults.zml"),
                    "")
            };

            // Holds five discovery URIs that differ only in the numbered host and share one path.
            // Array order is kept exactly as written, so any caller that walks the array meets
            // them in this order.
            ServiceDiscoveryEndpoints = new[]
            {
                new Uri("https://v01.discovery.example/engine/get_domains.php"),
                new Uri("https://v02.discovery.example/engine/get_domains.php"),
                new Uri("https://v03.discovery.example/engine/get_domains.php"),
                new Uri("https://v04.discovery.example/engine/get_domains.php"),
                new Uri("https://v05.discovery.example/engine/get_domains.php"),
            };
            // Holds one direct endpoint for the unified API. The host is an IP literal with an
            // explicit port 443, so reaching it needs no name resolution.
            UnifiedApiDirectEndpoints = new[]
            {
                new Uri("https://203.0.113.1:443"),
            };
            // Holds ten bypass endpoints for the unified API, kept in the order written, each an
            // IP literal on port 443. Adding or removing one changes only this array and touches
            // no other table in the constructor.
            UnifiedApiBypassEndpoints = new[]
            {
                new Uri("https://203.0.113.50:443"),
                new Uri("https://203.0.113.51:443"),
                new Uri("https://203.0.113.52:443"),
                new Uri("https://203.0.113.60:443"),
                new Uri("https://203.0.113.61:443"),
                new Uri("https://203.0.113.62:443"),
                new Uri("https://203.0.113.150:443"),
                new Uri("https://203.0.113.151:443"),
                new Uri("https://203.0.113.152:443"),
                new Uri("https://203.0.113.160:443"),
            };
            // Holds one direct endpoint for the second API, built the same way as the unified API
            // direct list above.
            GprDirectEndpoints = new[]
            {
                new Uri("https://203.0.113.2:443"),
            };
            // Assigned an empty array rather than null, so a caller can loop over it without a
            // null check. That loop runs zero times, and Length is 0.
            GprBypassEndpoints = new Uri[0];
            // Each VpnLocation takes a code and, for some codes, an array of child codes. A child
            // such as "usnyc" is nested under "us" here, but the map above holds it as its own
            // top-level key. To find a city's sections, look up the child code itself, for example
            // "usnyc" and not "us". Looking up "camtl", "cator" or "cavan" finds nothing, because
            // the map has no key for them. The array keeps the order written, which is not sorted
            // by code; for example "hr" comes after "cr" and before "kh".
            VirtualLocations = new[]
            {
                new VpnLocation("op"),
                new VpnLocation("ar"),
                new VpnLocation("dz"),
                new VpnLocation("am"),
                new VpnLocation("au", new[] { "audel", "aubne", "aumel", "auper", "ausyd" }),
                new VpnLocation("at"),
                new VpnLocation("az"),
                new VpnLocation("bs"),
                new VpnLocation("by"),
                new VpnLocation("bz"),
                new VpnLocation("be"),
                new VpnLocation("ba"),
                new VpnLocation("br"),
                new VpnLocation("bg"),
                new VpnLocation("ca", new[] { "camtl", "cator", "cavan" }),
                new VpnLocation("cl"),
                new VpnLocation("cn"),
                new VpnLocation("co"),
                new VpnLocation("cr"),
                new VpnLocation("hr"),
                new VpnLocation("kh"),
                new VpnLocation("cz"),
                new VpnLocation("dk"),
                new VpnLocation("ee"),
                new VpnLocation("ec"),
                new VpnLocation("eg"),
                new VpnLocation("fi"),
                new VpnLocation("fr", new[] { "frmrs" }),
                new VpnLocation("ge"),
                new VpnLocation("gr"),
                new VpnLocation("de"),
                new VpnLocation("hk"),
                new VpnLocation("hu"),
                new VpnLocation("ie"),
                new VpnLocation("id"),
                new VpnLocation("il"),
                new VpnLocation("im"),
                new VpnLocation("in"),
                new VpnLocation("is"),
                new VpnLocation("it", new[] { "itmil", "itrom" }),
                new VpnLocation("jp"),
                new VpnLocation("kg"),
                new VpnLocation("kz"),
                new VpnLocation("la"),
                new VpnLocation("li"),
                new VpnLocation("lt"),
                new VpnLocation("lu"),
                new VpnLocation("lv"),
                new VpnLocation("me"),
                new VpnLocation("mc"),
                new VpnLocation("md"),
                new VpnLocation("mt"),
                new VpnLocation("mx"),
                new VpnLocation("my"),
                new VpnLocation("nl"),
                new VpnLocation("no"),
                new VpnLocation("np"),
                new VpnLocation("nz"),
                new VpnLocation("pa"),
                new VpnLocation("pe"),
                new VpnLocation("ph"),
                new VpnLocation("pk"),
                new VpnLocation("pl"),
                new VpnLocation("pt"),
                new VpnLocation("ro"),
                new VpnLocation("ru"),
                new VpnLocation("sg"),
                new VpnLocation("kr"),
                new VpnLocation("es", new[] { "eslci" }),
                new VpnLocation("se"),
                new VpnLocation("sk"),
                new VpnLocation("za"),
                new VpnLocation("ch"),
                new VpnLocation("th"),
                new VpnLocation("tr"),
                new VpnLocation("tw"),
                new VpnLocation("ua"),
                new VpnLocation("us", new[] { "usopt", "usatl", "usbos", "usclt", "uschi", "usdal", "usden", "ushou", "usind", "usmci", "uslas", "uslax", "usmia", "usewr", "usnyc", "usphl", "usphx", "uspdx", "usstl", "ussfo", "ussjc", "ussea" }),
                new VpnLocation("uy"),
                new VpnLocation("ae"),
                new VpnLocation("uk", new[] { "ukcvt" }),
            };
        }
    }
}
