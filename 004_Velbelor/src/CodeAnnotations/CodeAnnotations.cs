/*
 * Argument checks that throw on null input (or, for strings, null or empty input) and otherwise
 * return the input unchanged, plus a class exposing the same two checks under other names. The two
 * attributes add no behaviour to the checks; they only mark the check methods and their checked
 * parameters.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using RuntimeSupport;

namespace CodeAnnotations
{
    /// <summary>
    /// Because of Conditional("DEBUG"), a use of this attribute is kept in compiled metadata only
    /// when DEBUG is defined where the marked method is compiled.
    /// </summary>
    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class AssertionMethodAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AssertionMethodAttribute() => ModuleInitializer.Ensure();
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ValidatedNotNullAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValidatedNotNullAttribute() => ModuleInitializer.Ensure();
    }
}

namespace CodeAnnotations
{
    /// <summary>
    /// Argument checks that hand the checked value back, so a constructor can check and store in
    /// one line.
    /// </summary>
    internal static class Guard
    {
        [AssertionMethod]
        public static T NotNull<T>([ValidatedNotNull] T value, string parameterName)
        {
            // For a non-nullable value type T this comparison is always false, so such arguments
            // pass through unchanged.
            if (value == null) throw new ArgumentNullException(parameterName);
            return value;
        }

        /// <summary>Rejects null and "" alike.</summary>
        [AssertionMethod]
        public static string NotNullOrEmpty([ValidatedNotNull] string value, string parameterName)
        {
            // Only null and "" are rejected; a whitespace-only string such as " " passes and is
            // returned.
            if (string.IsNullOrEmpty(value)) throw new ArgumentException("Value cannot be null or empty.", parameterName);
            return value;
        }
    }
}

namespace PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF
{
    /// <summary>The same checks under the names the other parts call them by.</summary>
    internal static class JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI
    {
        public static T LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<T>(T value, string parameterName) => CodeAnnotations.Guard.NotNull(value, parameterName);

        public static string NHBKGFHPJNKHJIJAKLKIGCMJNHLFBJCOAKIH(string value, string parameterName) => CodeAnnotations.Guard.NotNullOrEmpty(value, parameterName);
    }
}
