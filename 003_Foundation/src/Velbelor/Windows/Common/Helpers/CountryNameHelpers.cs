using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Common.Helpers
{
    public static class CountryNameHelpers
    {
        private static readonly Dictionary<string, string> s_dictionary;

        static CountryNameHelpers()
        {
            // Keys are English region names and the comparer is case-sensitive. A region built from
            // a culture name keeps that name (en-US, es-US), so regions are told apart by their
            // ISO code. ToDictionary throws if two distinct regions share an English name, which
            // would fail the type initializer.
            s_dictionary = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Where(x => !x.IsNeutralCulture)
                .Select(x => new RegionInfo(x.Name))
                .GroupBy(x => x.TwoLetterISORegionName)
                .Select(x => x.First())
                .ToDictionary(x => x.EnglishName, x => x.TwoLetterISORegionName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCountryCodeIso2(string countryName)
        {
            string val;

            // An unknown name returns an empty string rather than null. A null name throws from
            // TryGetValue.
            return s_dictionary.TryGetValue(countryName, out val) ? val : string.Empty;
        }
    }
}
