using System;
using System.Diagnostics;

namespace Foundation.Annotations
{
    /// <summary>
    /// Marks a class with namespaces sweeper (like ReSharper) should not remove
    /// </summary>
    [Conditional("DEBUG"), AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    internal sealed class KeepNamespaceImportAttribute : Attribute
    {
        /// <summary>
        /// With Conditional("DEBUG"), uses of this attribute are emitted only when DEBUG is
        /// defined.
        /// </summary>
        public KeepNamespaceImportAttribute(Type namespaceType)
        {
            NamespaceType = namespaceType;
        }

        public Type NamespaceType { get; }
    }
}
