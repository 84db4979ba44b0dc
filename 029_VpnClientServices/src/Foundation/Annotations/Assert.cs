/*
 * Marker attributes that carry a type or nothing at all and have no behaviour of their own. The
 * two marked Conditional("DEBUG") are kept on their targets only in builds that define DEBUG.
 */
using System;
using System.Diagnostics;

namespace Foundation.Annotations
{
    /// <summary>
    /// May appear several times on an assembly, each time naming one type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class ForceAssemblyReferenceAttribute : Attribute
    {
        public ForceAssemblyReferenceAttribute(Type forcedType)
        {
            ForcedType = forcedType;
            // Passes the type to an empty delegate, which has no observable effect.
            new Action<Type>(_ =>
            {})(ForcedType);
        }

        public Type ForcedType { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    [Conditional("DEBUG")]
    internal sealed class InstanceInitializerAttribute : Attribute
    {}

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    [Conditional("DEBUG")]
    internal sealed class KeepNamespaceImportAttribute : Attribute
    {
        public KeepNamespaceImportAttribute(Type namespaceType)
        {
            NamespaceType = namespaceType;
        }

        public Type NamespaceType { get; }
    }

    /// <summary>
    /// Carries no data. Only parameters can hold it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ValidatedNotNullAttribute : Attribute
    { }
}
