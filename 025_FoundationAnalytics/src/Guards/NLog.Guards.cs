/*
 * Argument-checking helpers that throw ArgumentNullException, ArgumentException or
 * ArgumentOutOfRangeException on bad input, and otherwise return the checked value so a caller can
 * validate and assign in one expression. Most failing paths first run the string NotNullOrEmpty
 * check on the parameter name. If that name is null or blank, it throws its own exception before
 * the intended one is thrown. The collection checks reuse NotNull for their null case.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Foundation.Analytics.Guards
{
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these methods, so stepping stays in the
    /// caller rather than entering a guard.
    /// </summary>
    [DebuggerStepThrough]
    internal static class Guard
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T NotNull<T>([ValidatedNotNull] T value, string parameterName) where T : class
        {
            if (value == null)
            {
                // Validates the name before the exception is built; a null or blank parameterName
                // throws from this call, and the ArgumentNullException below is not reached.
                NotNullOrEmpty(parameterName, "Value cannot be empty");
                throw new ArgumentNullException(parameterName);
            }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IReadOnlyList<T> NotNullOrEmpty<T>([ValidatedNotNull] IReadOnlyList<T> value, string parameterName)
        {
            // A null list fails here with ArgumentNullException before Count is read.
            NotNull(value, parameterName);
            if (value.Count == 0)
            {
                NotNullOrEmpty(parameterName, "Value cannot be empty");
                // The format string has no placeholder, so parameterName does not appear in the
                // message and the exception carries no parameter name.
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Value cannot be an empty collection.", parameterName));
            }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCollection NotNullOrEmpty<TCollection>([ValidatedNotNull] TCollection value, string parameterName) where TCollection : class, ICollection
        {
            NotNull(value, parameterName);
            if (value.Count == 0)
            {
                NotNullOrEmpty(parameterName, "Value cannot be empty");
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Value cannot be an empty collection.", parameterName));
            }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string NotNullOrEmpty([ValidatedNotNull] string value, string parameterName)
        {
            // The exception is chosen first and thrown at one point, so the name check below runs
            // once for both failure kinds.
            Exception ex = null;
            if (value == null)
            {
                ex = new ArgumentNullException(parameterName);
            }
            else if (value.Trim().Length == 0)
            {
                // Trim makes whitespace-only strings count as empty: "  " fails here, "a " passes
                // and is returned untrimmed.
                ex = new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Value cannot be empty or whitespace only string.", parameterName));
            }
            if (ex != null)
            {
                // Recursion stops after one level: with a blank parameterName, the inner call
                // checks the non-blank message text as its name, which passes, and then throws for
                // the blank name instead of for value.
                NotNullOrEmpty(parameterName, "Value cannot be empty");
                throw ex;
            }
            return value;
        }

        /// <summary>
        /// Optional-string check: null is returned as is, and only a zero-length string is
        /// rejected; there is no Trim here, so "  " is accepted, unlike NotNullOrEmpty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string NullOrNotEmpty(string value, string parameterName)
        {
            if (value == null)
            {
                return null;
            }
            if (value.Length == 0)
            {
                NotNullOrEmpty(parameterName, "Value cannot be empty");
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Value cannot be empty or whitespace only string.", new object[] { parameterName }));
            }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IReadOnlyList<T> NotNullElements<T>(IReadOnlyList<T> value, string parameterName) where T : class
        {
            NotNull(value, parameterName);
            // Any stops at the first null item; an empty list has no items and passes.
            if (value.Any((T item) => item == null))
            {
                NotNullOrEmpty(parameterName, "Value cannot be empty");
                throw new ArgumentException(parameterName);
            }
            return value;
        }

        /// <summary>
        /// Bounds are inclusive: with minimum 1 and maximum 10, values 1 and 10 pass while 0 and 11
        /// throw. The value is taken and returned by ref, so the result refers to the caller's own
        /// variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ref T InRange<T>(ref T value, string parameterName, T minimum, T maximum) where T : struct, IComparable<T>
        {
            if (value.CompareTo(minimum) < 0 || value.CompareTo(maximum) > 0)
            {
                NotNullOrEmpty(parameterName, "Value cannot be empty");
                string s = string.Format(CultureInfo.InvariantCulture, "Specifed argument value {{'{0}'}} is out of the range of valid values {{'{1}' - '{2}'}}.", parameterName, minimum, maximum);
                // The rejected value is also stored on the exception as its ActualValue.
                throw new ArgumentOutOfRangeException(parameterName, value, s);
            }
            return ref value;
        }

        /// <summary>
        /// Checks that the window of count items starting at offset fits inside the collection; it
        /// returns nothing and only throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ValidRange<T>(IList<T> collection, int offset, int count, string offsetName, string countName)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("Collection cannot be null");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(countName);
            }
            // Since offset is non-negative once this part runs, Count - offset cannot overflow, as
            // offset + count could. Example: Count 10 and offset 4 allow count 6 (10 - 4 = 6) and
            // reject count 7, reported under offsetName.
            if (offset < 0 || collection.Count - offset < count)
            {
                throw new ArgumentOutOfRangeException(offsetName);
            }
        }

        /// <summary>
        /// The condition is invoked once, inside this call; message and parameterName go straight
        /// into the exception without the name check the other guards do.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Requires(Func<bool> condition, string parameterName, string message)
        {
            if (!condition())
            {
                throw new ArgumentException(message, parameterName);
            }
        }
    }
}
