/*
 * Marker attributes for the guard code: ValidatedNotNull tags parameters a guard checks for null,
 * ForcedType and NamespaceType each carry a Type, and DebugMethod tags methods. Every constructor
 * calls RuntimeBootstrap.EnsureInitialized, so creating an attribute, as reading it through
 * reflection does, also runs that setup. DebugMethod and NamespaceType are Conditional on DEBUG,
 * so their uses are dropped where DEBUG isn't defined.
 */
using System;
using System.Diagnostics;
using Foundation.Analytics.Runtime;
using NLog;

namespace Foundation.Analytics.Guards
{
    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class DebugMethodAttribute : Attribute
    {
        public DebugMethodAttribute()
        {
            RuntimeBootstrap.EnsureInitialized();
        }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ValidatedNotNullAttribute : Attribute
    {
        public ValidatedNotNullAttribute()
        {
            RuntimeBootstrap.EnsureInitialized();
        }
    }

    /// <summary>
    /// AllowMultiple lets one assembly carry several of these, one per type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class ForcedTypeAttribute : Attribute
    {
        public ForcedTypeAttribute(Type forcedType)
        {
            RuntimeBootstrap.EnsureInitialized();
            // Stored as given; a null type is not rejected.
            this.forcedType = forcedType;
        }

        public Type ForcedType
        {
            get
            {
                return this.forcedType;
            }
        }

        private readonly Type forcedType;
    }

    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    internal sealed class NamespaceTypeAttribute : Attribute
    {
        public NamespaceTypeAttribute(Type namespaceType)
        {
            RuntimeBootstrap.EnsureInitialized();
            this.namespaceType = namespaceType;
        }

        public Type NamespaceType
        {
            get
            {
                return this.namespaceType;
            }
        }

        private readonly Type namespaceType;
    }
}
