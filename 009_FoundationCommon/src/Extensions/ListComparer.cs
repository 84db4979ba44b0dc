/*
 * Compares lists by their contents instead of by reference, so they can serve as dictionary or set
 * keys.
 */
using Foundation.Annotations;
using System.Collections.Generic;

namespace Foundation.Common.Extensions
{
    public class ListComparer<T> : IEqualityComparer<List<T>>
    {
        public virtual bool Equals(List<T> x, List<T> y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x is null || y is null)
                return false;

            // Checking the counts first skips the element-by-element comparison for lists of
            // different lengths.
            if (x.Count != y.Count)
            {
                return false;
            }

            return EnumerableExtensions.SequenceEqual<List<T>, T>(x, y);
        }

        public virtual int GetHashCode(List<T> obj)
        {
            // The hash comes from the elements, so two lists that are equal here get the same
            // hash.
            obj = Check.NotNull(obj, nameof(obj));
            return EnumerableExtensions.GetContentsHashCode<List<T>, T>(obj);
        }
    }
}
