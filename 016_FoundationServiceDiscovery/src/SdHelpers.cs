using System;
using System.Collections.Generic;

namespace Foundation.ServiceDiscovery
{
    internal static class HttpHeaderNames
    {
        public const string UserAgent = "User-Agent";
    }

    internal static class ListShuffleExtensions
    {
        [ThreadStatic]
        private static Random random;

        /// <summary>
        /// Puts the items in a random order (Fisher-Yates), in place.
        /// </summary>
        public static void ShuffleInPlace<T>(this IList<T> list)
        {
            var rng = random ?? (random = new Random(Guid.NewGuid().GetHashCode()));
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = rng.Next(i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
