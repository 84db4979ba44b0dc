/*
 * Renders sequences as bracketed, comma-separated strings, with "<null>" for a null sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Foundation.Extensions
{
    public static class FormatExtensions
    {
        #region Format:
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Format<T>(this IEnumerable<T> items)
        {
            // string.Join renders null items as empty strings.
            return items != null ? "[" + string.Join<T>(", ", items) + "]" : "<null>";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Format<T>(this IEnumerable<T> items, char quote)
        {
            if (items == null)
            {
                return "<null>";
            }

            // The separator closes one quote and opens the next, and the outer quotes are added
            // below, so quote '"' with a, b gives ["a", "b"].
            var formattedText = string.Join($"{quote}, {quote}", items);
            // An empty join means an empty sequence, or a single item that renders as empty; both
            // give [].
            if (string.IsNullOrEmpty(formattedText))
            {
                return "[]";
            }

            return $"[{quote}{formattedText}{quote}]";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Format(this IEnumerable<Uri> uris)
        {
            return uris != null ? "[" + string.Join(", ", uris.Select(x => "\"" + x.OriginalString + "\"")) + "]" : "<null>";
        }
        #endregion
    }
}
