/*
 * Picks a random element from a read-only list, or returns a shuffled copy of it, using the
 * per-thread generator in RandomHelpers.
 */
namespace Foundation.Extensions;

using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;

public static class ReadOnlyListExtensions
{
    public static T Random<T>(this IReadOnlyList<T> list)
    {
        Check.NotNull(list, nameof(list));

        if (list.Count == 0)
        {
            throw new InvalidOperationException("Can't select a random item from an empty collection.");
        }

        // The index falls between 0 and Count minus 1, so it is always valid for the non-empty
        // list.
        int idx = RandomHelpers.Next(list.Count);
        return list[idx];
    }

    public static IReadOnlyList<T> Shuffle<T>(this IReadOnlyList<T> list)
    {
        Check.NotNull(list, nameof(list));

        // Shuffling a copy leaves the input untouched, and the result is wrapped read-only.
        T[] shuffled = list.ToArray();

        shuffled.Shuffle();

        return new System.Collections.ObjectModel.ReadOnlyCollection<T>(shuffled);
    }
}
