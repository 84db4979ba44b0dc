/*
 * Builds ValueEventArgs<T> for a value, letting type inference supply T.
 */
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;

namespace Foundation.Common
{
    public static class ValueEventArgs
    {
        public static ValueEventArgs<T> Create<T>(T value)
        {
            return new ValueEventArgs<T>(value);
        }
    }
}
