/*
 * Attribute for classes and structs that stores one Type, passed to its constructor and exposed
 * read-only through NamespaceType.
 */
using System;

namespace Foundation.Common.Runtime {
    /// <summary>
    /// AllowMultiple lets a single class or struct carry several instances, each holding its own
    /// type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class KeepNamespaceImportAttribute : Attribute {
        private readonly Type namespaceType;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public KeepNamespaceImportAttribute(Type namespaceType) {
            this.namespaceType = namespaceType;
        }

        public Type NamespaceType {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return namespaceType; }
        }
    }
}
