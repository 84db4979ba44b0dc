/*
 * Adds GetOrDefault to IDictionary: a single TryGetValue lookup returns the stored value, or the
 * caller's fallback, which is default(TValue) when omitted.
 */
using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Extensions
{
    public static class DictionaryExtensions
    {
        #region Public methods

        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            Check.NotNull(dictionary, nameof(dictionary));
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        #endregion
    }
}
