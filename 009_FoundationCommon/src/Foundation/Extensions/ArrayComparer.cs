/*
 * Compares arrays by their contents so they can be used as keys in hashed collections. Equals
 * accepts the same reference, or arrays of equal length whose elements match under SequenceEqual,
 * and GetHashCode hashes the contents through GetContentsHashCode.
 */
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;

namespace Foundation.Extensions
{
    public class ArrayComparer<T> : IEqualityComparer<T[]>
    {
        #region Public methods

        public virtual bool Equals(T[] x, T[] y)
        {
            if (x == y)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // The length check rejects arrays of different sizes without walking their elements.
            if (x.Length != y.Length)
            {
                return false;
            }

            return x.SequenceEqual(y);
        }

        public virtual int GetHashCode(T[] obj)
        {
            Check.NotNull(obj, nameof(obj));
            return obj.GetContentsHashCode<T[], T>();
        }

        #endregion
    }
}
