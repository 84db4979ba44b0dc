using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using RuntimeSupport;

namespace CodeAnnotations
{
    /// <summary>
    /// Applied only when the DEBUG symbol is defined; in other builds, uses of this attribute are
    /// left out of the metadata.
    /// </summary>
    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class AssertionMethodAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AssertionMethodAttribute() => ModuleInitializer.Ensure();
    }

    /// <summary>
    /// Marks a parameter whose null check callers may rely on after the call returns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ValidatedNotNullAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValidatedNotNullAttribute() => ModuleInitializer.Ensure();
    }
}
