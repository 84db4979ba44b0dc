/*
 * Marker attributes with no behaviour of their own; the ones marked Conditional DEBUG are only
 * emitted into metadata in builds that define DEBUG.
 */
using System;
using System.Diagnostics;

namespace Foundation.Annotations
{
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ValidatedNotNullAttribute : Attribute
    {

    }

    [AttributeUsage(AttributeTargets.Method)]
    [Conditional("DEBUG")]
    internal sealed class InstanceInitializerAttribute : Attribute
    {

    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class ForceAssemblyReferenceAttribute : Attribute
    {
        public ForceAssemblyReferenceAttribute(Type forcedType)
        {
            ForcedType = forcedType;
            // Passing the type through an empty delegate gives the constructor a use of ForcedType
            // that has no effect at run time.
            new Action<Type>(_ => {}).Invoke(ForcedType);
        }

        public Type ForcedType { get; }
    }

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
}
