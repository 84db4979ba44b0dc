namespace Foundation.Common.Data
{
    /// <summary>
    /// Reperesnts the value provider protocol
    /// </summary>
    /// <typeparam name="T">The type of the provided value</typeparam>
    public interface IValueProvider<out T>
    {
        /// <summary>
        /// Gets the potential value
        /// </summary>
        T Value { get; }
    }
}
