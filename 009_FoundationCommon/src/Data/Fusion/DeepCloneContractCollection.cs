/*
 * Contract list whose Clone copies each non-null element through that element's own Clone method.
 * Sealing is not supported: CanSeal and IsSealed both report false, and Seal throws
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Common.Data.Fusion
{
    internal sealed class DeepCloneContractCollection<TPrototype> :
        ContractCollectionBase<TPrototype>,
        IContractCollection<TPrototype>
        where TPrototype : class, ICloneable<TPrototype>
    {
        public DeepCloneContractCollection()
            : base()
        {
        }

        /// <summary>
        /// Private, so only Clone builds an instance from an existing sequence.
        /// </summary>
        private DeepCloneContractCollection(IEnumerable<TPrototype> collection)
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
            // Select is lazy, but the base List constructor enumerates it once, so every element
            // is cloned here. For example, [a, null] becomes [a.Clone(), null].
            return new DeepCloneContractCollection<TPrototype>(this.Select(item => item == null ? null : item.Clone()));
        }

        public void Seal()
        {
            throw new InvalidOperationException(Resources.REMOVE(56684));
        }
    }
}
