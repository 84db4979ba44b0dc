/*
 * Array helpers: a read-only wrapper, an in-place shuffle and a random pick that draw indices from
 * RandomHelpers.Next, and a shared empty collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Foundation.Annotations;

namespace Foundation.Common.Extensions
{

    public static class ArrayExtensions
    {
        public static IReadOnlyList<T> AsReadOnly<T>(this T[] array) {
            // Wraps without copying, so later writes to the array show through the view.
            return new ReadOnlyCollection<T>(array);
        }

        public static void Shuffle<T>(this T[]array) {
            Check.NotNull(array, nameof(array));
            long n = array.Length;
            while (n > 1)
            {
                // n-- passes the count before decrementing, so slot n is the last unshuffled one;
                // arrays of length 0 or 1 skip the loop.
                var k = RandomHelpers.Next(n--);
                // ReSharper disable once SwapViaDeconstruction
                T temp = array[n];
                array[n] = array[k];
                array[k] = temp;
            }
        }

        public static T GetRandomElement<T>(this T[]array) {
            Check.NotEmpty(array, nameof(array));
            return array[RandomHelpers.Next(array.Length)];
        }

        public static IReadOnlyCollection<T> EmptyReadOnlyCollection<T>() {
            return Array.Empty<T>();
        }
    }
}
