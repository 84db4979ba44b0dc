/*
 * Holds two reusable attribute builders for emitted types and members: one for a parameterless
 * [Serializable] and one for [DebuggerBrowsable(DebuggerBrowsableState.Never)]. Each builder is
 * created on the first read of its property through Lazy<T>, which by default runs the factory
 * once even when reads happen at the same time. Every later read returns that same instance.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Reflection.Emit;

namespace Foundation.Common.Reflection
{
    public static class CustomAttributeCache
    {
        private static readonly Lazy<CustomAttributeBuilder> BclSerializableAttribute =
            new Lazy<CustomAttributeBuilder>(() => new CustomAttributeBuilder(
                typeof(SerializableAttribute).GetConstructor(Type.EmptyTypes),
                Array.Empty<object>()));

        private static readonly Lazy<CustomAttributeBuilder> DebuggerBrowsableAttribute =
            new Lazy<CustomAttributeBuilder>(() => new CustomAttributeBuilder(
                typeof(DebuggerBrowsableAttribute).GetConstructor(new[] { typeof(DebuggerBrowsableState) }),
                new object[] { DebuggerBrowsableState.Never }));

        public static CustomAttributeBuilder DebuggerBrowsableNever
        {
            get { return DebuggerBrowsableAttribute.Value; }
        }

        public static CustomAttributeBuilder Serializable
        {
            get { return BclSerializableAttribute.Value; }
        }
    }
}
