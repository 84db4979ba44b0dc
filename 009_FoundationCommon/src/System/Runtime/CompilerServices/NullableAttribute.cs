/*
 * Internal attribute holding nullability flag bytes for its target; the single-byte constructor
 * wraps its value in a one-element array.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field |
                    AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue |
                    AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        internal readonly byte[] NullableFlags;

        public NullableAttribute(byte c)
        {
            NullableFlags = new[] { c };
        }

        public NullableAttribute(byte[] c)
        {
            // The array is stored as given, not copied.
            NullableFlags = c;
        }
    }
}
