/*
 * Picks a random element of a read-only list, or returns a reordered copy of it, using the
 * thread-local generator in RandomHelpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Foundation.Annotations;

namespace Foundation.Extensions;

public static class ReadOnlyListExtensions
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T Random<T>(this IReadOnlyList<T> list)
    {
        Check.NotNull(list, nameof(list));

        if (list.Count == 0)
        {
            throw new InvalidOperationException(@"the list is empty");
        }

        // Next(Count) returns 0 to Count - 1, so the index is valid; the empty check above stops
        // Next(0) from giving 0.
        var num = RandomHelpers.Next(list.Count);
        return list[num];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static IReadOnlyList<T> Shuffle<T>(this IReadOnlyList<T> list)
    {
        Check.NotNull(list, nameof(list));
        // Shuffling a copy leaves the input list unchanged.
        var arr = list.ToArray();
        ArrayExtensions.Shuffle(arr);
        return new ReadOnlyCollection<T>(arr);
    }
}
