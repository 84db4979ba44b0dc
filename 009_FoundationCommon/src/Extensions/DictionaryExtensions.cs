/*
 * Dictionary lookup helpers: one falls back to a supplied default for a missing key, and the other
 * reads an object-valued entry as a specific type.
 */
using Foundation.Annotations;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Common.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
            TValue defaultValue)
        {
            Check.NotNull(dictionary, nameof(dictionary));

            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static bool TryGetValue<TKey, TValue>(this IDictionary<TKey, object> dictionary, TKey key,
            [MaybeNullWhen(false)] out TValue value)
        {
            Check.NotNull(dictionary, nameof(dictionary));

            value = default;
            // A stored null or a value of another type also yields false. For example, a boxed int
            // 5 read as long fails, because the is-test does no numeric conversion.
            if (!dictionary.TryGetValue(key, out var objectValue) || !(objectValue is TValue)) return false;
            value = (TValue)objectValue;
            return true;
        }
    }
}
