/*
 * Equality comparer for lists that goes through sequence comparison and content hashing rather
 * than the lists' own reference equality.
 */
namespace Foundation.Extensions;

using System.Collections.Generic;
using Foundation.Annotations;

public class ListComparer<T> : IEqualityComparer<List<T>>
{
    public virtual bool Equals(List<T> x, List<T> y)
    {
        // The same reference, including both null, is equal, and a count mismatch returns before
        // any elements are compared.
        if (x == y)
        {
            return true;
        }

        if (x == null || y == null)
        {
            return false;
        }

        if (x.Count != y.Count)
        {
            return false;
        }

        return x.SequenceEqual<List<T>, T>(y);
    }

    public virtual int GetHashCode(List<T> obj)
    {
        Check.NotNull(obj, nameof(obj));

        return obj.GetContentsHashCode<List<T>, T>();
    }
}
