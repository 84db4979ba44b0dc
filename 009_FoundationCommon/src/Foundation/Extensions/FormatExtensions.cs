/*
 * Renders sequences as bracketed, comma-separated text; a null sequence becomes "[]".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Extensions
{
    public static class FormatExtensions
    {
        public static string Format<T>(this IEnumerable<T> items)
        {
            return null != items ?
                "[" + string.Join(", ", items) + "]"
                : "[]";
        }

        public static string Format<T>(this IEnumerable<T> items, char quote)
        {
            if (null == items)
            {
                return "[]";
            }
            // The quote is joined in between items and added at both ends below, so {a, b} with
            // '\'' gives ['a', 'b'].
            var str = string.Join(quote + ", " + quote, items);
            // An empty sequence joins to an empty string and yields [""] whatever the quote
            // character is.
            if (string.IsNullOrEmpty(str))
            {
                return "[\"\"]";
            }
            return "[" + quote + str + quote + "]";
        }

        public static string Format(this IEnumerable<Uri> uris)
        {
            // Each Uri is shown by its OriginalString in double quotes, with no quote parameter.
            return null != uris ?
                "[" + string.Join(", ", uris.Select(x => "\"" + x.OriginalString + "\"")) + "]"
                : "[]";
        }
    }
}
