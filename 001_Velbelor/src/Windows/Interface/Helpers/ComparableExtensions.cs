/*
 * Limits a value type to an inclusive range, returning min when the value is below it and max when
 * the value is above it.
 */
using System;

namespace Velbelor.Windows.Interface.Helpers
{
    internal static class ComparableExtensions
    {
        public static T Clamp<T>(this T value, T min, T max) where T : struct, IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }
    }
}
