/*
 * Stores one value and raises a change notification on assignment, but only when the new value
 * differs from the current one under the type's default equality comparison.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Foundation.Common.Data
{
    [DebuggerDisplay(@"Value = {Value}")]
    internal sealed class ValuableImpl<T> : Valuable<T>
    {
        private static readonly EqualityComparer<T> Comparer;

        private T _value;

        public ValuableImpl(T initialValue)
        {
            _value = initialValue;
        }

        public override T Value
        {
            [DebuggerStepThrough]
            get { return _value; }
            set
            {
                // Assigning an equal value, such as null over null, returns here without storing
                // it or notifying.
                if (Comparer.Equals(_value, value))
                    return;
                _value = value;
                RaiseValueChanged(value);
            }
        }

        static ValuableImpl()
        {
            Comparer = EqualityComparer<T>.Default;
        }
    }
}
