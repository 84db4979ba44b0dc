/*
 * Ties a DataContainerValuable to one key of an IDataContainer, reading the value through the
 * container's TryRead with a typed out parameter and writing it through Write. The constructor
 * only passes the key, default value and comparer on to the base class.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace Foundation.Common.Data.Persistence
{
    [System.Diagnostics.DebuggerDisplay("{Value}")]
    internal sealed class GenericValuable<T> : DataContainerValuable<T>
    {
        #region Class Members
        public GenericValuable(IDataContainer container, string key, T defaultValue
            , IEqualityComparer<T> comparer) : base(container, key, defaultValue, comparer)
        {
        }

        protected override bool TryReadValue(IDataContainer container, string key, out T value)
        {
            return container.TryRead(key, out value);
        }

        protected
        override void WriteValue(IDataContainer container, string key, T value)
        {
            container.Write(key, value);
        }
        #endregion
    }
}
