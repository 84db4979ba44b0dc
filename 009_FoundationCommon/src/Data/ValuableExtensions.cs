namespace Foundation.Common.Data
{
    public static class ValuableExtensions
    {
        /// <summary>
        /// Wraps the holder so callers get a view without write access to the source.
        /// </summary>
        public static Valuable<T> AsReadOnly<T>(this IValuable<T> valuable)
        {
            return new ReadOnlyValuableAdapter<T>(valuable);
        }

        /// <summary>
        /// Gets the writable holder behind a provider, when the provider is one.
        /// </summary>
        public static bool TryGetValuable<T>(this IValueProvider<T> provider, out IValuable<T> valuable)
        {
            valuable = provider as IValuable<T>;
            return valuable != null;
        }
    }
}
