/*
 * Lets a KeyValuePair be split into key and value, as in var (k, v) = pair.
 */
using System.Collections.Generic;

namespace Foundation.Common.Extensions
{
    public static class KeyValuePairExtensions
    {
        public static void Deconstruct<T1, T2>(this KeyValuePair<T1, T2> pair, out T1 key, out T2 value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
