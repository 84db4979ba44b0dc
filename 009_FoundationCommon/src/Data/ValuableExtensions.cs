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
    }
}
