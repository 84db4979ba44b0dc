/*
 * Provides a shared Uri equality comparer that treats two Uris as equal when
 * Comparer.AbsoluteUriOrdinal orders them as zero apart, and hashes with Uri.GetHashCode.
 */
using System;
using System.Collections.Generic;

using Foundation.Annotations;

namespace Foundation.Common {
    public static class EqualityComparer {
        public static readonly IEqualityComparer<Uri> AbsoluteUriOrdinal = new AbsoluteUriComparer();

        #region Private

        private sealed class AbsoluteUriComparer : IEqualityComparer<Uri> {
            public bool Equals(Uri x, Uri y) {
                // Equality is defined entirely by the ordinal comparer's result, so the two
                // comparers agree on equality.
                return Comparer.AbsoluteUriOrdinal.Compare(x, y) == 0;
            }

            public int GetHashCode(Uri obj) {
                Check.NotNull<Uri>(obj, nameof(obj));
                return obj.GetHashCode();
            }
        }

        #endregion
    }
}
