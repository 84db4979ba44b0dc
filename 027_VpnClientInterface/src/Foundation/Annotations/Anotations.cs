using System;
using System.Diagnostics;

namespace Foundation.Annotations
{
    /// <summary>
    /// ForceAssemblyReferenceAttribute prevents ReSharper from flagging the assembly reference as unused as long as the attribute has ANY
    /// use in ANY TYPE in the source code.
    /// <example>[assembly: ForceAssemblyReference(typeof(WindowsBase))]</example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    // ReSharper disable once UnusedMember.Local
    sealed class ForceAssemblyReferenceAttribute : Attribute
    {
        /// <summary>
        /// The attribute may be applied many times per assembly, and each use names one type from
        /// the assembly whose reference must be kept.
        /// </summary>
        public ForceAssemblyReferenceAttribute(Type forcedType)
        {
            ForcedType = forcedType;
            // This line has no functionality and its only purpose is to prevent ReSharper from thinking the forcedType argument in the attribute
            // is never used. 
            new Action<Type>(_ => { })(ForcedType);
        }

        /// <summary>
        /// Stored so the attribute argument stays readable through reflection.
        /// </summary>
        public Type ForcedType { get; }
    }

    /// <summary>
    /// InstanceInitializerAttribute can be used to hide generated constructors from ReSharper. This can be useful to prevent IntelliSense from
    /// marking FormatException constructors as an alternative constructor that should be used, or similar scenarios. Note that members with an
    /// access modifier higher than internal are already hidden from ReSharper in most cases.
    /// <remarks>Only hides instance initializers since they are unlikely to be used by consumers.</remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [Conditional("DEBUG")]
    sealed class InstanceInitializerAttribute : Attribute
    {
    }

    /// <summary>
    /// KeepNamespaceImportAttribute prevents ReSharper imports which are only used by inline documentation from being popularized to files
    /// causing unused namespace warnings and/or confusing strangers about their presence. This attribute prevents Resharper from counting
    /// inline documentation blocks as usages of said namespaces.
    /// <remarks>This attribute can be used multiple times for the same class or struct since importing two namespaces in the same file isn't
    /// possible and generics may be used to declare the side effects of the inline documentation in different files.</remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    [Conditional("DEBUG")]
    // ReSharper disable once UnusedType.Local
    sealed class KeepNamespaceImportAttribute : Attribute
    {
        /// <summary>
        /// Because the class is Conditional on DEBUG, uses of this attribute are emitted only in
        /// builds that define DEBUG, so other builds carry none.
        /// </summary>
        public KeepNamespaceImportAttribute(Type namespaceType)
        {
            NamespaceType = namespaceType;
        }

        /// <summary>
        /// Only the type's namespace matters. The type acts as a handle because an attribute
        /// argument cannot name a namespace directly.
        /// </summary>
        public Type NamespaceType { get; }
    }

    /// <summary>
    /// ValidatedNotNullAttribute assists ReSharper by applying to the parameter in the method such that it can be decorated as "[NotNull]" to properly
    /// identify additional places where NullReferenceExceptions can or cannot occur. This functions as a method precondition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    // ReSharper disable once UnusedType.Local
    sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
