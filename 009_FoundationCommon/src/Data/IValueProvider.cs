namespace Foundation.Common.Data;

/// <summary>
/// Represents a value container. Provides a single read-only value.
/// </summary>
/// <typeparam name="T">A type of value.</typeparam>
public interface IValueProvider<out T>
{
    /// <summary>
    /// Returns a value.
    /// </summary>
    T Value { get; }
}
