using System.Collections;
using System.Collections.Generic;

namespace Foundation.Common.Data;

/// <summary>
/// Provides a contract collection. A contract contains message prototypes.
/// </summary>
/// <typeparam name="TPrototype">A prototype of contract message.</typeparam>
public interface IContractCollection<TPrototype> : IEnumerable<TPrototype>, IEnumerable, ICloneable<IContractCollection<TPrototype>>, ISealable where TPrototype : class
{
    /// <summary>
    /// Message prototypes count.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Returns concrete message prototype.
    /// </summary>
    /// <param name="index">Concrete message prototype index. This index is equals to appropriated extension method <see cref="Add()"/> index.</param>
    TPrototype this[int index] { get; }

    /// <summary>
    /// Returns a message prototype of base type.
    /// </summary>
    /// <returns>A message prototype of base type.</returns>
    TPrototype Add();

    /// <summary>
    /// Returns a message prototype, that is derived from <typeparamref name="TPrototype"/>.
    /// </summary>
    /// <returns>A message prototype of type <typeparamref name="TPrototypeExtension"/></returns>
    TPrototypeExtension Add<TPrototypeExtension>() where TPrototypeExtension : class, TPrototype;
}
