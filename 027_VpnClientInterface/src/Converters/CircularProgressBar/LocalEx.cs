/*
 * Helpers that turn bound values into doubles and test them for NaN.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vpn.Client.Interface.Converters.CircularProgressBar
{
    internal static class LocalEx
    {
        public static double ExtractDouble(this object val)
        {
            // Only a boxed double passes; a boxed int, a string or null gives NaN, as do
            // infinities.
            var nullable = val as double?;
            var dresult = nullable.HasValue ? nullable.GetValueOrDefault() : double.NaN;
            
            return Double.IsInfinity(dresult) ? Double.NaN : dresult;
        }

        public static bool AnyNan(this IEnumerable<double> values)
        {
            return values.Any(Double.IsNaN);
        }
    }
}
