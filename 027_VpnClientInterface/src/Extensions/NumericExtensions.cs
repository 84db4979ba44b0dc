/*
 * Clamps a comparable value type into an inclusive range, checking the lower bound first. For
 * example, 15.Clamp(0, 10) gives 10, -3 gives 0, and 7 comes back unchanged.
 */
using System;

namespace Vpn.Client.Interface.Extensions
{
    internal static class NumericExtensions
    {
        public static TValue Clamp<TValue>(this TValue value, TValue lowerBound, TValue upperBound)
            where TValue : struct, IComparable<TValue>
        {
            if (value.CompareTo(lowerBound) < 0)
            {
                return lowerBound;
            }

            if (value.CompareTo(upperBound) > 0)
            {
                return upperBound;
            }

            return value;
        }
    }
}
