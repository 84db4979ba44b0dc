/*
 * Maps location display names to short codes and back, and supplies a fixed set of override
 * location codes split into a free group and a premium group. GetName scans LocationMap to turn a
 * code into its display name. GetOverrideLocationList turns both override tables into
 * SDKVpnLocation objects marked unavailable. All state sits in static dictionaries built once when
 * the class is first used, so no call order is required.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Foundation.Common.Location.LocationService
{
    public static class LocationData
    {
        /// <summary>
        /// Keys are display names and values are codes. Keys use the default case-sensitive
        /// comparer, so "germany" is not found where "Germany" is. Values are not unique: "vg"
        /// appears under two names. "Best Location" maps to "auto". The codes "asia", "europe" and
        /// "usa" also appear as keys in PremiumOverrideLocations. readonly only stops the field
        /// from being reassigned; entries can still be added or removed at runtime, and GetName
        /// would see those changes.
        /// </summary>
        public static readonly Dictionary<string, string> LocationMap = new Dictionary<string, string>
        {
            { "Best Location", "auto" },
            { "United-States", "us" },
            { "Canada", "ca" },
            { "United-Kingdom", "uk" },
            { "Netherlands", "nl" },
            { "France", "fr" },
            { "Germany", "de" },
            { "Japan", "jp" },
            { "Hong-Kong", "hk" },
            { "Australia", "au" },
            { "Mexico", "mx" },
            { "Luxembourg", "lu" },
            { "Hungary", "hu" },
            { "South-Korea", "kr" },
            { "Singapore", "sg" },
            { "Spain", "es" },
            { "Sweden", "se" },
            { "Belgium", "be" },
            { "Switzerland", "ch" },
            { "Italy", "it" },
            { "New-Zealand", "nz" },
            { "Lithuania", "lt" },
            { "Latvia", "lv" },
            { "Macau", "mo" },
            { "Malaysia", "my" },
            { "Albania", "al" },
            { "Andorra", "ad" },
            { "Armenia", "am" },
            { "Bosnia-and-Herzegovina", "ba" },
            { "Bulgaria", "bg" },
            { "Cyprus", "cy" },
            { "Czechia", "cz" },
            { "Estonia", "ee" },
            { "Finland", "fi" },
            { "Georgia", "ge" },
            { "Greece", "gr" },
            { "Croatia", "hr" },
            { "Ireland", "ie" },
            { "Isle-of-Man", "im" },
            { "Israel", "il" },
            { "Romania", "ro" },
            { "Sri-Lanka", "lk" },
            { "Kazakhstan", "kz" },
            { "Kiribati", "ki" },
            { "Moldova", "md" },
            { "Montenegro", "me" },
            { "Norway", "no" },
            { "Pakistan", "pk" },
            { "Papua-New-Guinea", "pg" },
            { "Poland", "pl" },
            { "Portugal", "pt" },
            { "Serbia", "rs" },
            { "Solomon-Islands", "sb" },
            { "Slovakia", "sk" },
            { "Slovenia", "si" },
            { "Turkey", "tr" },
            { "Taiwan", "tw" },
            { "Thailand", "th" },
            { "Ukraine", "ua" },
            { "Egypt", "eg" },
            { "Bermuda", "bm" },
            { "United-Arab-Emirates", "ae" },
            { "Bahrain", "bh" },
            { "Jordan", "jo" },
            { "Qatar", "qa" },
            { "Saudi-Arabia", "sa" },
            { "Afghanistan", "af" },
            { "Antarctica", "aq" },
            { "Algeria", "dz" },
            { "Angola", "ao" },
            { "American-Samoa", "as" },
            { "British-Virgin-Islands", "vg" },
            { "Anguilla", "ai" },
            { "Antigua-and-Barbuda", "ag" },
            { "Argentina", "ar" },
            { "Aruba", "aw" },
            { "Australia-Sapphire", "au-se" },
            { "Australia-Wildpeach", "au-wp" },
            { "Australia-Morningsun", "au-mo" },
            { "Australia-Peppermint", "au-pe" },
            { "Austria", "at" },
            { "Australia-Skynet", "au-sy" },
            { "Azerbaijan", "az" },
            { "Bahamas", "bs" },
            { "Bangladesh", "bd" },
            { "Barbados", "bb" },
            { "Belarus", "by" },
            { "Benin", "bj" },
            { "Bhutan", "bt" },
            { "Bolivia", "bo" },
            { "Brazil", "br" },
            { "Virgin-Islands-British", "vg" },
            { "Brunei", "bn" },
            { "Burkina-Faso", "bf" },
            { "Myanmar", "mm" },
            { "Cambodia", "kh" },
            { "Cameroon", "cm" },
            { "Chile", "cl" },
            { "China", "cn" },
            { "Colombia", "co" },
            { "Congo-Kinshasa", "cd" },
            { "Costa-Rica", "cr" },
            { "Cuba", "cu" },
            { "Curacao", "cw" },
            { "Denmark", "dk" },
            { "Dominica", "dm" },
            { "Dominican-Republic", "do" },
            { "Ecuador", "ec" },
            { "El-Salvador", "sv" },
            { "Falkland-Islands", "fk" },
            { "Faroe-Islands", "fo" },
            { "Fiji", "fj" },
            { "French-Guiana", "gf" },
            { "French-Polynesia", "pf" },
            { "Ghana", "gh" },
            { "Gibraltar", "gi" },
            { "Grenada", "gd" },
            { "Guadeloupe", "gp" },
            { "Guam", "gu" },
            { "Guatemala", "gt" },
            { "Guinea", "gn" },
            { "Honduras", "hn" },
            { "Iceland", "is" },
            { "India", "in" },
            { "Indonesia", "id" },
            { "Iran", "ir" },
            { "Iraq", "iq" },
            { "Jamaica", "jm" },
            { "Kenya", "ke" },
            { "Kuwait", "kw" },
            { "Laos", "la" },
            { "Lebanon", "lb" },
            { "Libya", "ly" },
            { "Liechtenstein", "li" },
            { "Macedonia", "mk" },
            { "Malaysia-Kepong", "my-ks" },
            { "Mali", "ml" },
            { "Mauritius", "mu" },
            { "Mongolia", "mn" },
            { "Morocco", "ma" },
            { "Mozambique", "mz" },
            { "Namibia", "na" },
            { "Nepal", "np" },
            { "Nicaragua", "ni" },
            { "Nigeria", "ng" },
            { "New-Caledonia", "nc" },
            { "New-Zealand-Auckland", "nz-ak" },
            { "New-Zealand-Wellington", "nz-wl" },
            { "Niger", "ne" },
            { "North-Korea", "kp" },
            { "Northern-Mariana-Islands", "mp" },
            { "Oman", "om" },
            { "Paraguay", "py" },
            { "Peru", "pe" },
            { "Philippines", "ph" },
            { "Puerto-Rico", "pr" },
            { "Kyrgyzstan", "kg" },
            { "Russia", "ru" },
            { "Santa-Lucia", "lc" },
            { "Senegal", "sn" },
            { "Seychelles", "sc" },
            { "South-Africa", "za" },
            { "St-Kitts-and-Nevis", "kn" },
            { "St-Pierre-and-Miquelon", "pm" },
            { "St-Vincent-and-the-Grenadines", "vc" },
            { "Sudan", "sd" },
            { "Suriname", "sr" },
            { "Swaziland", "sz" },
            { "Syria", "sy" },
            { "Venezuela", "ve" },
            { "Vietnam", "vn" },
            { "Zambia", "zm" },
            { "Zimbabwe", "zw" },
            { "Asia", "asia" },
            { "Europe", "europe" },
            { "North-America", "usa" }
        };

        /// <summary>
        /// Keys are override codes and values become the Name of the built location. Both entries
        /// have an empty name. GetOverrideLocationList lists these before the premium entries.
        /// </summary>
        public static readonly Dictionary<string, string> FreeOverrideLocations = new Dictionary<string, string>()
        {
            {"region-europe", string.Empty},
            {"region-asiapacific", string.Empty},
        };

        /// <summary>
        /// Same shape as the free table. Four codes carry an empty name, and "optimal", "speed" and
        /// "p2p" reuse the LocationMap key "Best Location" as their name. That name is not
        /// translated through LocationMap here.
        /// </summary>
        public static readonly Dictionary<string, string> PremiumOverrideLocations = new Dictionary<string, string>()
        {
            {"europe", string.Empty},
            {"asia", string.Empty},
            {"usa", string.Empty},
            {"local", string.Empty},
            {"optimal", "Best Location"},
            {"speed", "Best Location"},
            {"p2p", "Best Location"}
        };

        /// <summary>
        /// Builds a new list on every call from the two override tables. The result holds nine
        /// entries: two free, then seven premium.
        /// </summary>
        public static ReadOnlyCollection<SDKVpnLocation> GetOverrideLocationList()
        {
            // Because the list is local and freshly built, each caller gets its own copy, and
            // changes to one result never reach another.
            var overrideLocations = new List<SDKVpnLocation>();

            // Free entries go in first. Their Name is the dictionary value, which is empty for
            // both current entries.
            foreach (var overrideLocation in FreeOverrideLocations)
            {
                // IsAvailable is false for every override entry. Nothing in this method sets it to
                // true, so any change of availability must happen on the returned objects.
                overrideLocations.Add(new SDKVpnLocation
                {
                    Code = overrideLocation.Key,
                    Name = overrideLocation.Value,
                    IsAvailable = false
                });
            }

            // Premium entries follow the free ones. For example, the key "speed" yields Code
            // "speed" and Name "Best Location".
            foreach (var overrideLocation in PremiumOverrideLocations)
            {
                overrideLocations.Add(new SDKVpnLocation
                {
                    Code = overrideLocation.Key,
                    Name = overrideLocation.Value,
                    IsAvailable = false
                });
            }

            // The read-only wrapper blocks adding or removing entries. It does not block changes
            // to the SDKVpnLocation objects themselves, whose properties were assigned above.
            return new ReadOnlyCollection<SDKVpnLocation>(overrideLocations);
        }

        /// <summary>
        /// Reverse lookup from code to display name by a linear scan of LocationMap, so its cost
        /// grows with the map's size.
        /// </summary>
        public static string GetName(string code)
        {
            // The scan returns the first matching entry in dictionary enumeration order. For a
            // duplicated code such as "vg", the name returned depends on that order.
            foreach (var loc in LocationMap)
            {
                // The comparison is ordinal and ignores case. For example, GetName("DE") compares
                // against "de" under "Germany" and returns "Germany". A null code matches no
                // entry, because every value in the map is non-null.
                if (string.Equals(loc.Value, code, System.StringComparison.OrdinalIgnoreCase))
                    return loc.Key;
            }
            // An unknown, empty or null code falls through to an empty string rather than null or
            // an exception. Callers cannot tell a missing code from one whose name is empty.
            return string.Empty;
        }
    }
}
