/*
 * Extension helpers for sequences: read-only and set conversions, single-item append and prepend,
 * emptiness tests, order-sensitive content hashing and equality, and array conversion with a size
 * limit. Hashing and equality try List and array inputs first and loop over them directly, falling
 * back to general enumeration otherwise. Every hashing path starts at 19 and folds each element as
 * hash * 23 + itemHash, so equal contents give the same hash whichever path is taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Foundation.Annotations;

namespace Foundation.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// This method exist for completeness of To<ReadOnly[Something]>
        /// </summary>
        [Pure]
        public static IReadOnlyList<T> ToReadOnlyList<T>([NotNull] this IEnumerable<T> enumerable)
        {
            // ToArray takes a snapshot, so the returned wrapper does not change when the source is
            // later modified.
            return new ReadOnlyCollection<T>(enumerable.ToArray());
        }

        [Pure]
        public static IReadOnlyCollection<T> ToReadOnlyCollection<T>([NotNull] this IEnumerable<T> enumerable)
        {
            return new ReadOnlyCollection<T>(enumerable.ToArray());
        }

        [Pure]
        public static ISet<T> ToHashSet<T>([NotNull] this IEnumerable<T> enumerable)
        {
            // Duplicates are collapsed with the default equality comparer of T, and the set
            // guarantees no order.
            return new HashSet<T>(enumerable);
        }

        [Pure]
        public static ISet<T> ToHashSet<T>([NotNull] this IEnumerable<T> enumerable, [NotNull] IEqualityComparer<T> equalityComparer)
        {
            return new HashSet<T>(enumerable, equalityComparer);
        }

        /// <summary>
        /// Appends the specified item to the end of this enumeration.
        /// </summary>
        [NotNull, Pure]
        public static IEnumerable<T> Append<T>([NotNull] this IEnumerable<T> enumerable, T newItem)
        {
            // Because this method is an iterator, the null check runs only when enumeration of the
            // result starts, not when Append is called; the source is enumerated again each time
            // the result is.
            Check.NotNull(enumerable, nameof(enumerable));

            foreach (var item in enumerable)
                yield return item;

            yield return newItem;
        }

        /// <summary>
        /// Prepends the specified item to the start of this enumeration.
        /// </summary>
        [NotNull, Pure]
        public static IEnumerable<T> Prepend<T>([NotNull] this IEnumerable<T> enumerable, T newItem)
        {
            // As in Append, this check is deferred until the result is first enumerated.
            Check.NotNull(enumerable, nameof(enumerable));

            yield return newItem;

            foreach (var item in enumerable)
                yield return item;
        }

        public static T Find<T>([NotNull, ItemNotNull] this T[] items, [NotNull] Predicate<T> predicate)
        {
            // Array.Find returns default(T) when no element matches, so for reference types a null
            // result means not found.
            return Array.Find(items, predicate);
        }

        public static T[] FindAll<T>([NotNull, ItemNotNull] this T[] items, [NotNull] Predicate<T> predicate)
        {
            // Returns an empty array, not null, when nothing matches.
            return Array.FindAll(items, predicate);
        }

        /// <summary>
        /// Checks if this <see cref="IEnumerable{T}"/> is empty (contains no elements).
        /// </summary>
        [Pure]
        public static bool IsEmpty<T>([NotNull] this IEnumerable<T> source)
        {
            Check.NotNull(source, nameof(source));

            // Collections answer from Count without enumerating; only other sequences fall through
            // to Any(), which reads at most one element.
            if (source is ICollection<T> collection)
                return collection.Count == 0;

            if (source is ICollection nonGenericCollection)
                return nonGenericCollection.Count == 0;

            return !source.Any();
        }

        /// <summary>
        /// Checks if this <see cref="IEnumerable"/> is null or empty.
        /// </summary>
        [Pure, ContractAnnotation("enumerable:null => true")]
        public static bool IsNullOrEmpty<TEnumerable>([CanBeNull, ValidatedNotNull, NoEnumeration] this TEnumerable enumerable)
            where TEnumerable : IEnumerable
        {
            if (enumerable == null)
                return true;

            if (enumerable is ICollection collection)
                return collection.Count == 0;

            // A single MoveNext decides the answer, so at most the first element is produced.
            return !enumerable.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// Checks if this <see cref="IEnumerable{T}"/> is null or empty.
        /// </summary>
        [Pure, ContractAnnotation("enumerable:null => true")]
        public static bool IsNullOrEmpty<TEnumerable, TValue>([CanBeNull, ValidatedNotNull, NoEnumeration] this TEnumerable enumerable)
            where TEnumerable : IEnumerable<TValue>
        {
            // The null test comes first because IsEmpty passes its source to Check.NotNull.
            return enumerable == null || enumerable.IsEmpty();
        }

        /// <summary>
        /// TValue cannot be inferred from TEnumerable, so callers name both type arguments. The
        /// hash depends on element order, so [3,4] and [4,3] can hash differently.
        /// </summary>
        [Pure]
        public static int GetContentsHashCode<TEnumerable, TValue>([NotNull] this TEnumerable enumerable)
            where TEnumerable : class, IEnumerable<TValue>
        {
            Check.NotNull(enumerable, nameof(enumerable));

            if (enumerable is List<TValue> list)
                return list.GetContentsHashCode();

            if (enumerable is TValue[] array)
                return array.GetContentsHashCode();

            return AggregateContentsHashCode<TEnumerable, TValue>(enumerable);
        }

        [Pure]
        private static int GetContentsHashCode<T>([NotNull] this List<T> c)
        {
            Check.NotNull(c, nameof(c));

            var comparer = EqualityComparer<T>.Default;

            // The 0 and 1 cases return what Hash would compute for those lengths: 19 for empty,
            // and 19 * 23 + h for one element, e.g. 437 + 5 = 442 for the int 5.
            switch (c.Count)
            {
                case 0:
                    return 19;

                case 1:
                    return 23 * 19 + comparer.GetHashCode(c[0]);
            }

            return Hash(c, 19, comparer);
        }

        [Pure]
        private static int GetContentsHashCode<T>([NotNull, ItemNotNull] this T[] c)
        {
            Check.NotNull(c, nameof(c));

            var comparer = EqualityComparer<T>.Default;

            switch (c.Length)
            {
                case 0:
                    return 19;

                case 1:
                    return 23 * 19 + comparer.GetHashCode(c[0]);
            }

            return Hash(c, 19, comparer);
        }

        [Pure]
        internal static int AggregateContentsHashCode<TEnumerable, TValue>([NotNull] TEnumerable collection)
            where TEnumerable : class, IEnumerable<TValue>
        {
            var comparer = EqualityComparer<TValue>.Default;

            // Each step multiplies the running value by 23 and adds the element's hash; for the
            // ints 3 and 4 this gives (19 * 23 + 3) * 23 + 4 = 10124.
            return Enumerable.Aggregate<TValue, int>(collection, 19, (hashCode, item) => hashCode * 23 + comparer.GetHashCode(item));
        }

        [Pure]
        private static int Hash<T>([NotNull] List<T> collection, int seed, [NotNull] EqualityComparer<T> comparer)
        {
            var hashCode = seed;

            // Enumerating a List with foreach throws InvalidOperationException if the list is
            // changed during the loop.
            foreach (var item in collection)
                hashCode = hashCode * 23 + comparer.GetHashCode(item);

            return hashCode;
        }

        [Pure]
        private static int Hash<T>([NotNull] T[] collection, int seed, [NotNull] EqualityComparer<T> comparer)
        {
            var hashCode = seed;

            for (int i = 0; i < collection.Length; i++)
                hashCode = hashCode * 23 + comparer.GetHashCode(collection[i]);

            return hashCode;
        }

        /// <summary>
        /// Equality is order-sensitive and uses the default comparer; as with GetContentsHashCode,
        /// TValue must be given explicitly.
        /// </summary>
        [Pure]
        public static bool SequenceEqual<TEnumerable, TValue>([NotNull] this TEnumerable first, [NotNull] TEnumerable second)
            where TEnumerable : class, IEnumerable<TValue>
        {
            Check.NotNull(first, nameof(first));
            Check.NotNull(second, nameof(second));

            // The List path applies only when both arguments are List<TValue>; any other mix falls
            // back to LINQ's SequenceEqual.
            if (first is List<TValue> firstAsList && second is List<TValue> secondAsList)
                return firstAsList.ListSequenceEqual(secondAsList);

            return first.SequenceEqual(second);
        }

        [Pure]
        private static bool ListSequenceEqual<T>([NotNull] this List<T> first, [NotNull] List<T> second)
        {
            var comparer = EqualityComparer<T>.Default;

            using (var firstEnumerator = first.GetEnumerator())
            using (var secondEnumerator = second.GetEnumerator())
            {
                // Both enumerators advance in step: a mismatch, or the second list ending first,
                // returns false at once. After the first list ends, the second must also be
                // exhausted, so [1,2] against [1,2,3] fails at the final MoveNext.
                while (firstEnumerator.MoveNext())
                {
                    if (!secondEnumerator.MoveNext() || !comparer.Equals(firstEnumerator.Current, secondEnumerator.Current))
                        return false;
                }

                return !secondEnumerator.MoveNext();
            }
        }


        /// <summary>
        /// Represents data as a <see cref="ReadOnlyCollection{T}"/> without allocating another array.
        /// </summary>
        [NotNull, Pure]
        public static IReadOnlyCollection<TSource> ToReadOnlyCollection<TSource>([NotNull, NoEnumeration] this IEnumerable<TSource> source, int capacity)
        {
            // Goes through the capacity-aware ToArray below, so its capacity checks apply;
            // Array.AsReadOnly then wraps that array directly.
            return Array.AsReadOnly(source.ToArray(capacity));
        }

        /// <summary>
        /// Converts a sequence of data to an array.
        /// </summary>
        /// <typeparam name="TSource">The type of element in the source sequence.</typeparam>
        /// <param name="source">Source sequence to convert.</param>
        /// <param name="capacity">Capacity of the data in the resulting array.</param>
        [Pure, NotNull, ItemNotNull]
        public static TSource[] ToArray<TSource>([NotNull, NoEnumeration] this IEnumerable<TSource> source, int capacity)
        {
            Check.NotNull(source, nameof(source));
            // capacity is checked against the range 0 to int.MaxValue before either path is
            // chosen.
            Check.InRange(ref capacity, nameof(capacity), 0, int.MaxValue);

            // Fast path: the source is a collection. Just copy it.
            if (source is ICollection<TSource> collection)
            {
                // For a collection, capacity must be at least Count, but the result is sized to
                // Count exactly, not to capacity.
                Check.InRange(ref capacity, nameof(capacity), collection.Count, int.MaxValue);

                var actualResult = new TSource[collection.Count];
                collection.CopyTo(actualResult, 0);
                return actualResult;
            }
            else
            {
                int count = 0;

                // Other sequences fill a buffer of the requested capacity, so capacity acts as an
                // upper bound on the element count.
                var result = new TSource[capacity];
                foreach (TSource element in source)
                {
                    // Before the element is stored at index count, capacity is checked to hold
                    // count + 1 elements.
                    Check.InRange(ref capacity, nameof(capacity), count + 1, int.MaxValue);

                    result[count++] = element;
                }

                // Trims the buffer when the source was shorter than capacity; e.g. capacity 10
                // with 7 elements is resized to length 7, which copies into a new array.
                if (count != capacity)
                    Array.Resize(ref result, count);

                return result;
            }
        }
    }
}
