/*
 * Internal attribute storing a single nullability flag byte for a class, struct, delegate, method
 * or interface; it is neither repeatable nor inherited.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Delegate |
                    AttributeTargets.Method | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        internal readonly byte Flag;

        public NullableContextAttribute(byte c)
        {
            Flag = c;
        }
    }
}
