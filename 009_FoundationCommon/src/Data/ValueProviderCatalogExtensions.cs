/*
 * Looks up a typed value provider in a catalog by key, and creates a provider from the given
 * fallback value when the lookup fails.
 */
using Foundation.Annotations;
using JetBrains.Annotations;

namespace Foundation.Common.Data
{
    [PublicAPI]
    public static class ValueProviderCatalogExtensions
    {
        public static IValueProvider<T> Get<T>(this IValueProviderCatalog catalog, string key, T fallbackValue)
        {
            Check.NotNull(catalog, nameof(catalog));

            IValueProvider<T> provider;
            if (catalog.TryGet(key, out provider))
                return provider;
            return ValueProvider.Create(fallbackValue);
        }
    }
}
