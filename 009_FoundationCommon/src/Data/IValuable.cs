using System;

namespace Foundation.Common.Data;

/// <summary>
/// Provides a value container.
/// </summary>
/// <typeparam name="T">A type of value.</typeparam>
/// <remarks>A value is provided with a changed notification.</remarks>
public interface IValuable<T>
{
    /// <summary>
    /// Invokes when the value was changed.
    /// </summary>
    event EventHandler<ValueEventArgs<T>> ValueChanged;

    /// <summary>
    /// Stores or returns a value.
    /// </summary>
    /// <remarks>Changes the value of the storage if setter of this property is called.</remarks>
    T Value { get; set; }
}
