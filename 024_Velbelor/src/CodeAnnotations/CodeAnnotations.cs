/*
 * Declares four internal attribute classes that only hold data: two store a single Type passed to
 * their constructor and two carry nothing. No code in this file reads them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace CodeAnnotations
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class ForcedTypeAttribute : Attribute
    {
        public ForcedTypeAttribute(Type e)
        {
            ForcedType = e;
        }

        public Type ForcedType { get; }
    }

    /// <summary>
    /// Because of Conditional("DEBUG"), uses of this attribute are kept in metadata only where
    /// DEBUG is defined at the point of use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method), System.Diagnostics.Conditional("DEBUG")]
    internal sealed class DebugMethodAttribute : Attribute
    {
        public DebugMethodAttribute()
        {
        }
    }

    /// <summary>
    /// Allows several instances on one class or struct, and is also dropped from metadata when
    /// DEBUG is undefined at the point of use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true), System.Diagnostics.Conditional("DEBUG")]
    internal sealed class NamespaceTypeAttribute : Attribute
    {
        public NamespaceTypeAttribute(Type e)
        {
            NamespaceType = e;
        }

        public Type NamespaceType { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ParameterMarkerAttribute : Attribute
    {
        public ParameterMarkerAttribute()
        {
        }
    }
}
