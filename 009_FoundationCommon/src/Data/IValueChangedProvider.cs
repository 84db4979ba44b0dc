using System;

namespace Foundation.Common.Data;

/// <summary>
/// Provides an interface for an object that contains a value, that can be changed.
/// </summary>
/// <typeparam name="T">Type of a value container.</typeparam>
public interface IValueChangedProvider<T>
{
    /// <summary>
    /// Invokes when the value was changed.
    /// </summary>
    event EventHandler<ValueEventArgs<T>> ValueChanged;
}
