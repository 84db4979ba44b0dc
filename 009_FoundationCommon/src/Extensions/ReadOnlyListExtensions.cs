/*
 * Picks a random element from a read-only list, and shuffles any sequence into a new read-only
 * list, both using RandomHelpers for the random numbers.
 */
using Foundation.Annotations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Foundation.Common.Extensions
{
    public static class ReadOnlyListExtensions
    {
        public static T Random<T>(this IReadOnlyList<T> list)
        {
            list = Check.NotNull(list, nameof(list));
            if (list.Count == 0)
            {
                throw new InvalidOperationException("IReadOnlyList must not be empty");
            }

            // The index falls in 0 to Count - 1, because Next's upper bound is exclusive.
            int index = RandomHelpers.Next(list.Count);
            return list[index];
        }

        public static IReadOnlyList<T> Shuffle<T>(this IEnumerable<T> list)
        {
            list = Check.NotNull(list, nameof(list));
            // ToArray copies the elements, so shuffling never changes the source sequence.
            var result = list.ToArray();
            result.Shuffle();
            return new ReadOnlyCollection<T>(result);
        }
    }
}
