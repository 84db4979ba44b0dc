/*
 * Builds ValueChangedEventArgs<TValue> from an old and a new value, letting type inference supply
 * TValue.
 */
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;

namespace Foundation.Common
{
    public static class ValueChangedEventArgs
    {
        public static ValueChangedEventArgs<TValue> Create<TValue>(TValue oldValue, TValue value)
        {
            return new ValueChangedEventArgs<TValue>(oldValue, value);
        }
    }
}
