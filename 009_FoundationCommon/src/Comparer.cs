/*
 * Provides one shared comparer that orders URIs by their whole absolute form.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Common
{
    public static class Comparer
    {
        /// <summary>
        /// Compares safely unescaped absolute URIs ordinally but ignoring case, so URIs differing
        /// only in letter case compare equal.
        /// </summary>
        public static readonly IComparer<Uri> AbsoluteUriOrdinal = System.Collections.Generic.Comparer<Uri>.Create((x, y) => Uri.Compare(x, y, UriComponents.AbsoluteUri, UriFormat.SafeUnescaped,
            StringComparison.OrdinalIgnoreCase));
    }
}
