using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;

namespace Foundation.Common.Extensions {

    /// <summary>
    /// Compares arrays by element contents in order using the default element equality. Two nulls
    /// are equal, and null never equals a non-null array.
    /// </summary>
    public class ArrayComparer<T> : IEqualityComparer<T[]> {

        public virtual bool Equals(T[]x, T[]y) {
            //Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y))
                return true;

            //Check whether any of the compared objects is null.
            if (ReferenceEquals(x, null))
                return false;
            if (ReferenceEquals(y, null))
                return false;

            //Check whether the arrays' properties are equal.
            if (x.Length != y.Length)
                return false;

            // SequenceEqual uses EqualityComparer<T>.Default for each element.
            return x.SequenceEqual(y);
        }

        /// <summary>
        /// Null arrays are rejected here even though Equals accepts null. Hashing is based on
        /// contents, consistent with Equals.
        /// </summary>
        public virtual int GetHashCode(T[]obj) {
            //Check whether the object is null
            Check.NotNull(obj, nameof(obj));
            return obj.GetContentsHashCode<T[], T>();
        }
    }
}
