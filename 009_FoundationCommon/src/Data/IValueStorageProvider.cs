namespace Foundation.Common.Data;

/// <summary>
/// Represents a value container. Provides a single writeable-only value.
/// </summary>
/// <typeparam name="T">A type of value.</typeparam>
public interface IValueStorageProvider<in T>
{
    /// <summary>
    /// Stores a new value.
    /// </summary>
    T Value { set; }
}
