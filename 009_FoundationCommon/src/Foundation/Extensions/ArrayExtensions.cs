/*
 * Adds array helpers: a read-only list view, an in-place shuffle and a random pick, the last two
 * taking their indices from RandomHelpers.Next.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Foundation.Annotations;

namespace Foundation.Extensions
{
    public static class ArrayExtensions
    {
        #region Public methods

        public static IReadOnlyList<T> AsReadOnly<T>(this T[] array)
        {
            return new ReadOnlyCollection<T>(array);
        }

        public static void Shuffle<T>(this T[] array)
        {
            Check.NotNull(array, nameof(array));
            var n = (long)(array.Length);
            // The loop stops at n == 1, so empty and one-element arrays are left as they are.
            while (n > 1)
            {
                // n-- passes the count before the decrement, so for length 3 the first pass calls
                // Next(3) and swaps into index 2.
                var k = RandomHelpers.Next(n--);
                var value = array[n];
                array[n] = array[k];
                array[k] = value;
            }
        }

        public static T GetRandomElement<T>(this T[] array)
        {
            Check.NotEmpty(array, nameof(array));
            return array[RandomHelpers.Next((long)array.Length)];
        }

        #endregion
    }
}
