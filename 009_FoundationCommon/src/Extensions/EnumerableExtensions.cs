using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Foundation.Annotations;

namespace Foundation.Common.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        ///     Returns a read-only representation of the given enumerable.
        /// </summary>
        /// <typeparam name="T"> The type of the element. </typeparam>
        /// <param name="enumerable"> The enumerable to get a read-only representation for. </param>
        /// <returns> A read-only list. </returns>
        public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> enumerable)
        {
            Check.NotNull(enumerable, nameof(enumerable));

            // ToArray takes a snapshot, so later changes to the source do not show in the result.
            return new ReadOnlyCollection<T>(enumerable.ToArray());
        }

        /// <summary>
        ///     Returns a read-only representation of the given enumerable.
        /// </summary>
        /// <typeparam name="T"> The type of the element. </typeparam>
        /// <param name="enumerable"> The enumerable to get a read-only representation for. </param>
        /// <returns> A read-only list. </returns>
        public static IReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> enumerable)
        {
            Check.NotNull(enumerable, nameof(enumerable));

            return new ReadOnlyCollection<T>(enumerable.ToArray());
        }

        /// <summary>
        ///     Returns the given enumerable as a collection.
        /// </summary>
        /// <typeparam name="T"> The type of the element. </typeparam>
        /// <param name="enumerable"> The enumerable to return as a collection. </param>
        /// <returns> A collection. </returns>
        public static ICollection<T> AsCollection<T>(this IEnumerable<T> enumerable)
        {
            Check.NotNull(enumerable, nameof(enumerable));

            // Returns the same instance when it already is a collection, so changes through the
            // result may reach the caller's object.
            return enumerable as ICollection<T> ?? enumerable.ToList();
        }

        /// <summary>
        ///     Returns the given enumerable as a list.
        /// </summary>
        /// <typeparam name="T"> The type of the element. </typeparam>
        /// <param name="enumerable"> The enumerable to return as a list. </param>
        /// <returns> A list. </returns>
        public static IList<T> AsList<T>(this IEnumerable<T> enumerable)
        {
            Check.NotNull(enumerable, nameof(enumerable));

            return enumerable as IList<T> ?? enumerable.ToList();
        }

        #region Array methods

        public static T Find<T>(this T[] items, Predicate<T> predicate)
        {
            return Array.Find(items, predicate);
        }

        public static T[] FindAll<T>(this T[] items, Predicate<T> predicate)
        {
            return Array.FindAll(items, predicate);
        }

        #endregion

        #region Is Empty Methods

        /// <summary>
        ///     Determines whether the collection has is no elements.
        /// </summary>
        /// <typeparam name="T"> The type of the elements in the collection. </typeparam>
        /// <param name="source"> The collection of elements. </param>
        /// <returns> True if the source sequence is empty; otherwise, false. </returns>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            Check.NotNull(source, nameof(source));

            // Uses Count where available to avoid enumerating; the string case is only reached for
            // types not matched by the collection cases.
            return source switch
            {
                ICollection<T> collection => collection.Count == 0,
                System.Collections.ICollection collection => collection.Count == 0,
                string str => str.Length == 0,
                _ => !source.Any()
            };
        }

        /// <summary>
        ///     Check if an <see cref="IEnumerable" /> is null or empty.
        /// </summary>
        /// <typeparam name="TEnumerable"> The type of the enumerable object. </typeparam>
        /// <param name="enumerable"> The enumerable object. </param>
        /// <returns> True if the enumerable is null or empty; otherwise false. </returns>
        public static bool IsNullOrEmpty<TEnumerable>([NotNullWhen(false)] this TEnumerable enumerable)
            where TEnumerable : System.Collections.IEnumerable
        {
            // Non-collection sequences are probed with one MoveNext; the enumerator is not
            // disposed.
            return enumerable switch
            {
                System.Collections.ICollection collection => collection.Count == 0,
                string s => s.IsEmpty(),
                _ => enumerable?.GetEnumerator().MoveNext() != true
            };
        }

        /// <summary>
        ///     Check if an <see cref="IEnumerable{TValue}" /> is null or empty.
        /// </summary>
        /// <typeparam name="TEnumerable"> The type of the enumerable object. </typeparam>
        /// <typeparam name="TValue"> The type of the value inside of the <see cref="IEnumerable{TValue}" />. </typeparam>
        /// <param name="enumerable"> The enumerable object. </param>
        /// <returns> True if the enumerable is null or empty; otherwise false. </returns>
        public static bool IsNullOrEmpty<TEnumerable, TValue>([NotNullWhen(false)] this TEnumerable enumerable)
            where TEnumerable : IEnumerable<TValue>
        {
            return enumerable is null || ((IEnumerable<TValue>)enumerable).IsEmpty();
        }

        /// <summary>
        ///     Check if the <see cref="string" /> is null or empty.
        /// </summary>
        /// <param name="value"> The string to check. </param>
        /// <returns> True if the string is null or empty; otherwise false. </returns>
        public static bool IsNullOrEmpty([NotNullWhen(false)] this string value)
        {
            return value is null || value.Length == 0;
        }

        /// <summary>
        ///     Check if the <see cref="string" /> is null or whitespace.
        /// </summary>
        /// <param name="value"> The string to check. </param>
        /// <returns> True if the string is null or whitespace; otherwise false. </returns>
        public static bool IsNullOrWhiteSpace([NotNullWhen(false)] this string value)
        {
            if (value is null)
                return true;
            for (var i = 0; i < value.Length; i++)
            {
                if (!char.IsWhiteSpace(value[i]))
                    return false;
            }

            return true;
        }

        #endregion

        #region Hash methods

        /// <summary>
        ///     Get the sequences contents' hash code.
        /// </summary>
        /// <typeparam name="TEnumerable"> The type of the enumerable object. </typeparam>
        /// <typeparam name="TValue"> The value type. </typeparam>
        /// <param name="enumerable"> The enumerable to hash. </param>
        /// <returns> The hash code of the enumerable's contents. </returns>
        public static int GetContentsHashCode<TEnumerable, TValue>(this TEnumerable enumerable)
            where TEnumerable : class, IEnumerable<TValue>
        {
            Check.NotNull(enumerable, nameof(enumerable));

            // Lists and arrays take loop paths that avoid the delegate used for other sequences;
            // all paths give the same value for the same contents.
            return enumerable switch
            {
                List<TValue> list => GetContentsHashCode(list),
                TValue[] array => GetContentsHashCode(array),
                _ => Aggregate<TEnumerable, TValue>(enumerable)
            };
        }

        #region Helpers

        private static int GetContentsHashCode<T>(this List<T> c)
        {
            Check.NotNull(c, nameof(c));

            var comparer = EqualityComparer<T>.Default;

            // Seed 19 and factor 23: empty gives 19, one item gives 437 plus its hash, two items a
            // and b give (437 + h(a)) * 23 + h(b); overflow wraps silently.
            return c.Count switch
            {
                0 => 19,
                1 => (19 * 23) + comparer.GetHashCode(c[0]),
                _ => Aggregate(c, 19, ref comparer)
            };
        }

        private static int GetContentsHashCode<T>(this T[] c)
        {
            Check.NotNull(c, nameof(c));

            var comparer = EqualityComparer<T>.Default;

            return c.Length switch
            {
                0 => 19,
                1 => (19 * 23) + comparer.GetHashCode(c[0]),
                _ => Aggregate(c, 19, ref comparer)
            };
        }

        #endregion

        #endregion Hash methods

        #region Equality methods

        /// <summary>
        ///     Compare two sequences for equality.
        /// </summary>
        /// <typeparam name="TEnumerable"> The type of the sequences. </typeparam>
        /// <typeparam name="TValue"> The type of the value in the source list. </typeparam>
        /// <param name="first"> The first list. </param>
        /// <param name="second"> The second list. </param>
        /// <returns> True if the list are equal; otherwise false. </returns>
        public static bool SequenceEqual<TEnumerable, TValue>(this TEnumerable first, TEnumerable second)
            where TEnumerable : class, IEnumerable<TValue>
        {
            Check.NotNull(first, nameof(first));
            Check.NotNull(second, nameof(second));

            // The list comparison is used only when both are Lists; otherwise the general
            // sequence comparison is used.
            return first switch
            {
                List<TValue> sourceList when second is List<TValue> secondList => sourceList.SequenceEqual(secondList),
                _ => Enumerable.SequenceEqual<TValue>(first, second)
            };
        }

        #region Helpers

        private static bool SequenceEqual<T>(this List<T> c, List<T> d)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;

            using List<T>.Enumerator cIterator = c.GetEnumerator();
            using List<T>.Enumerator dIterator = d.GetEnumerator();

            while (cIterator.MoveNext())
            {
                if (dIterator.MoveNext() == false)
                    return false;

                if (comparer.Equals(cIterator.Current, dIterator.Current) == false)
                    return false;
            }

            // Equal only when the second list has no items left after the first ends.
            return !dIterator.MoveNext();
        }

        internal static int Aggregate<TEnumerable, TValue>(TEnumerable collection) where TEnumerable : class, IEnumerable<TValue>
        {
            var comparer = EqualityComparer<TValue>.Default;

            return Enumerable.Aggregate<TValue, int>(collection, 19, (hashCode, item) => (hashCode * 23) + comparer.GetHashCode(item));
        }

        private static int Aggregate<T>(List<T> collection, int seed, ref EqualityComparer<T> comparer)
        {
            int hash = seed;
            foreach (T e in collection)
            {
                hash = ((hash * 23) + comparer.GetHashCode(e));
            }

            return hash;
        }

        private static int Aggregate<T>(T[] collection, int seed, ref EqualityComparer<T> comparer)
        {
            int hash = seed;
            for (int i = 0; i < collection.Length; i++)
            {
                var e = collection[i];
                hash = ((hash * 23) + comparer.GetHashCode(e));
            }

            return hash;
        }

        #endregion

        #endregion Equality methods

        public static IReadOnlyCollection<TSource> ToReadOnlyCollection<TSource>(this IEnumerable<TSource> source,
            int capacity)
        {
            return Array.AsReadOnly(ToArray(source, capacity));
        }

        /// <summary>
        ///     Create an <see cref="Array" /> from the given <see cref="IEnumerable{T}" />.
        /// </summary>
        /// <typeparam name="TSource"> The type of the source. </typeparam>
        /// <param name="source"> The source. </param>
        /// <returns> An array of the contents from the source. </returns>
        public static TSource[] ToArray<TSource>(this IEnumerable<TSource> source, int capacity)
        {
            Check.NotNull(source, nameof(source));
            // Capacity must be at least zero; for collections it must also cover Count, though the
            // array is sized by Count.
            Check.InRange(ref capacity, 0, int.MaxValue, nameof(capacity));

            if (source is ICollection<TSource> collection)
            {
                Check.InRange(ref capacity, collection.Count, int.MaxValue, nameof(capacity));
                var local = new TSource[collection.Count];
                collection.CopyTo(local, 0);
                return local;
            }

            int index = 0;
            // For plain sequences capacity is the allocated size and an upper bound; an item
            // beyond it fails the range check.
            var list = new TSource[capacity];
            foreach (TSource source1 in source)
            {
                Check.InRange(ref capacity, index + 1, int.MaxValue, nameof(capacity));
                list[index++] = source1;
            }

            // Trims unused slots, so 3 items with capacity 10 give a 3-element array.
            if (index != capacity)
            {
                Array.Resize(ref list, index);
            }

            return list;
        }
    }
}
