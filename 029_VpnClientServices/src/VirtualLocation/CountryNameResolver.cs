using System;
using System.Globalization;

namespace Velbelor.Windows.Services.VirtualLocation
{
    /// <summary>
    /// Names a location by its country code in the user's language; a code that is no country
    /// is shown as it is.
    /// </summary>
    internal sealed class CountryNameResolver : ICountryNameResolver
    {
        public string Resolve(string code)
        {
            try
            {
                return new RegionInfo(code).DisplayName;
            }
            catch (ArgumentException)
            {
                return code;
            }
        }
    }
}
