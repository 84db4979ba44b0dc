/*
 * Attribute that stores the Type passed to its constructor and returns it unchanged through
 * NamespaceType. It can be applied several times to one class or struct.
 */
using System;

namespace Foundation.Common.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class KeepNamespaceImportAttribute : Attribute
    {
        private readonly Type namespaceType;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public KeepNamespaceImportAttribute(Type namespaceType)
        {
            // Null is stored as given, with no check.
            this.namespaceType = namespaceType;
        }

        public Type NamespaceType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.namespaceType;
            }
        }
    }
}
