/*
 * Contract list whose Clone makes a new list holding the same element references as the source.
 * Adding or removing items in one list leaves the other alone, while changes made inside an
 * element show in both. Seal always throws, and both flags report false.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Common.Data.Fusion
{
    internal sealed class ShallowCloneContractCollection<TPrototype> :
        ContractCollectionBase<TPrototype>,
        IContractCollection<TPrototype>
        where TPrototype : class
    {
        public ShallowCloneContractCollection()
            : base()
        {
        }

        private ShallowCloneContractCollection(IEnumerable<TPrototype> collection)
            : base(collection)
        {
        }

        public bool CanSeal
        {
            get { return false; }
        }

        public bool IsSealed
        {
            get { return false; }
        }

        public IContractCollection<TPrototype> Clone()
        {
            // The references are copied when Clone runs, so later changes to this list's
            // membership do not reach the clone.
            return new ShallowCloneContractCollection<TPrototype>(this);
        }

        public void Seal()
        {
            throw new InvalidOperationException(Resources.REMOVE(56684));
        }
    }
}
