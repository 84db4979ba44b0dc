using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Annotations
{
    /// <summary>Marks a type as being used for the type of a namespace import. Any namespace containing this type will not be removed by Rider.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    [Conditional("DEBUG")]
    internal sealed class KeepNamespaceImportAttribute : Attribute
    {
        /// <summary>
        /// The class is conditional on DEBUG, so a usage is written into metadata only when DEBUG
        /// is defined where the attribute is applied.
        /// </summary>
        public KeepNamespaceImportAttribute([NotNull] Type namespaceType)
        {
            NamespaceType = namespaceType;
        }

        [NotNull]
        public Type NamespaceType { get; }
    }

    /// <summary>
    /// Forces the Framework assembly reference to be used, even if no types or members with a specific <c>TypeForwardedToAttribute</c> are used.
    /// <para/>
    /// See: https://github.com/dotnet/runtime/issues/46365
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class ForceAssemblyReferenceAttribute : Attribute
    {
        private readonly Type _forcedType;

        /// <summary>
        /// Unlike the DEBUG-only markers in this file, this attribute is kept in every build.
        /// </summary>
        public ForceAssemblyReferenceAttribute([NotNull] Type forcedType)
        {
            // Set the field first, because np receives ForcedType, which would still be null
            // before this assignment.
            _forcedType = forcedType;
            np(ForcedType); // force the assembly ref

        }

        public Type ForcedType
        {
            get
            {
                return _forcedType;
            }
        }


        /// <summary>
        /// Does nothing at run time; its only role is to take the type as an argument.
        /// </summary>
        internal static void np(Type dummy)
        {
        }
    }

    /// <summary>Marks a constructor as an instance initializer. An instance constructor that has one or more of its attributes set to this attribute will indicate that 
    /// initialization code is required to construct the object.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    [Conditional("DEBUG")]
    internal sealed class InstanceInitializerAttribute : Attribute
    {

    }

    /// <summary>Indicates that the marked parameter is validated by the method to be not <c>null</c>.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    [SuppressMessage("ReSharper", "CheckNamespace")]
    internal sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
