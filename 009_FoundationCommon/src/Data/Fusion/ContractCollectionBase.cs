/*
 * Keeps a list of contract prototypes and can create a new element itself. It gets the element
 * from DataContract.Create, appends it, and returns that same instance.
 */
using System.Collections.Generic;

namespace Foundation.Common.Data.Fusion
{
    internal class ContractCollectionBase<TPrototype> : List<TPrototype>
        where TPrototype : class
    {
        protected ContractCollectionBase()
        {
        }

        protected ContractCollectionBase(IEnumerable<TPrototype> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Parameterless overload. The inner this.Add(prototype) call has an argument, so it
        /// resolves to List&lt;T&gt;.Add and does not recurse.
        /// </summary>
        public TPrototype Add()
        {
            TPrototype prototype = DataContract.Create<TPrototype>();

            this.Add(prototype);

            return prototype;
        }

        /// <summary>
        /// Stores the derived instance in the list as TPrototype but returns it typed as
        /// TPrototypeExtension. The caller can then reach the extension's members without a cast.
        /// </summary>
        public TPrototypeExtension Add<TPrototypeExtension>()
            where TPrototypeExtension : class, TPrototype
        {
            TPrototypeExtension prototype = DataContract.Create<TPrototypeExtension>();

            this.Add(prototype);

            return prototype;
        }
    }
}
