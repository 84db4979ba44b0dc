/*
 * Renders sequences as comma-separated text wrapped in braces for messages, returning "{Null}" for
 * a null sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Common.Extensions;

public static class FormatExtensions
{
    public static string Format<T>(this IEnumerable<T>? items)
    {
        if (items is null)
            return "{Null}";
        
        return $"{{{string.Join(",", items)}}}";
    }
    
    public static string Format<T>(this IEnumerable<T>? items, char quote)
    {
        if (items is null)
            return "{Null}";
        
        // Items are joined with quote,quote and the outer quotes are added afterwards: "a","b"
        // with ' give {'a','b'}. An empty sequence, or one with a single empty item, gives
        // "{Empty}".
        var str = string.Join($"{quote},{quote}", items);
        if (string.IsNullOrEmpty(str))
            return "{Empty}";
        
        return $"{{{quote}{str}{quote}}}";
    }
    
    public static string Format(this IEnumerable<Uri>? uris)
    {
        if (uris is null)
            return "{Null}";
        
        // OriginalString keeps each Uri exactly as it was given, wrapped in double quotes.
        return $"{{{string.Join(",", uris.Select(x => $"\"{x.OriginalString}\""))}}}";
    }
}
