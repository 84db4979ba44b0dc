using System;
using System.Collections.Generic;

namespace Foundation.Common.Data.Fusion;

/// <summary>
/// Represents a sealable wrapper <see cref="ICollection{T}"/>. The type <typeparamref name="TPrototype"/> must refer
/// to a class that implements the <see cref="ISealable"/> interface.
/// </summary>
/// <typeparam name="TPrototype">
/// The type of the elements in the collection.
/// </typeparam>
/// <remarks>
/// The <see cref="IContractCollection{T}.Clone"/> method performs a shallow copy.
/// </remarks>
internal sealed class ShallowCloneSealableContractCollection<TPrototype> : ContractCollectionBase<TPrototype>, IContractCollection<TPrototype>, ICloneable<IContractCollection<TPrototype>>, ISealable
    where TPrototype : class, ISealable
{
    private bool isSealed;

    public ShallowCloneSealableContractCollection()
    {
    }

    private ShallowCloneSealableContractCollection(IEnumerable<TPrototype> collection) : base(collection)
    {
    }

    public bool CanSeal => TrueForAll((x) => x.CanSeal);

    public bool IsSealed => isSealed;

    public IContractCollection<TPrototype> Clone()
    {
        // The copy shares the same items but starts unsealed, because the flag is not carried
        // over.
        return new ShallowCloneSealableContractCollection<TPrototype>(this);
    }

    public void Seal()
    {
        // Repeat calls return here, so the items are sealed only once.
        if (IsSealed)
        {
            return;
        }

        ForEach((x) => x.Seal());

        // This is set only after every item is sealed. If one item throws, the collection stays
        // unsealed and a later call runs over every item again.
        isSealed = true;
    }
}
