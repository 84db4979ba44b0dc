/*
 * Reads a dictionary entry, falling back to a supplied value when the key is missing.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Foundation.Annotations;

namespace Foundation.Extensions;

public static class DictionaryExtensions
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
    {
        Check.NotNull(dictionary, nameof(dictionary));

        // A stored null is returned as is; only an absent key yields defaultValue.
        return !dictionary.TryGetValue(key, out var value) ? defaultValue : value;
    }
}
