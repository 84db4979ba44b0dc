#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

#endregion

namespace Foundation.Common
{
	/// <summary>
	/// Guarding functions.
	/// </summary>
	public static class Guard
	{
		/// <summary>
		/// Marker attribute placed on guarded parameters; no logic here reads it.
		/// </summary>
		private sealed class NullValidationAttribute : Attribute
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public NullValidationAttribute()
			{
			}
		}

		/// <summary>
		/// Throws if an argument is <c>null</c>.
		/// </summary>
		/// <typeparam name="T">The nullable type.</typeparam>
		/// <param name="argument">The argument.</param>
		/// <param name="argumentName">Name of the argument.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="argument" /> is <c>null</c>.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ThrowIfNullArgument<T>([NullValidation]T argument, string argumentName) where T : class
		{
			if (argument == null)
			{
				throw new ArgumentNullException(argumentName);
			}
		}

		/// <summary>
		/// Throws if an argument is <c>null</c>.
		/// </summary>
		/// <typeparam name="T">The nullable type.</typeparam>
		/// <param name="argument">The argument.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="argument" /> is <c>null</c>.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ThrowIfNullArgument<T>([NullValidation]T argument) where T : class
		{
			if (argument == null)
			{
				// Without an argumentName the exception always reports the generic name
				// "argument", not the caller's parameter name.
				throw new ArgumentNullException("argument");
			}
		}

		/// <summary>
		/// Verify a not-<c>null</c> argument.
		/// </summary>
		/// <typeparam name="T">The nullable type.</typeparam>
		/// <param name="argument">The argument.</param>
		/// <param name="argumentName">Name of the argument.</param>
		/// <returns>The supplied non-null argument.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="argument" /> is <c>null</c>.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T VerifyArgumentNotNull<T>([NullValidation]T argument, string argumentName) where T : class
		{
			if (argument == null)
			{
				throw new ArgumentNullException(argumentName);
			}

			// Returning the value lets the check be used inline, such as in a field assignment.
			return argument;
		}

		/// <summary>
		/// Verify a not-<c>null</c> argument.
		/// </summary>
		/// <typeparam name="T">The nullable type.</typeparam>
		/// <param name="argument">The argument.</param>
		/// <returns>The supplied non-null argument.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="argument" /> is <c>null</c>.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T VerifyArgumentNotNull<T>([NullValidation]T argument) where T : class
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}

			return argument;
		}

		/// <summary>
		/// Throws if an argument is <c>null</c> or empty.
		/// </summary>
		/// <param name="argument">The argument.</param>
		/// <param name="argumentName">Name of the argument.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="argument" /> is <c>null</c> or empty.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ThrowIfNullOrEmpty([NullValidation]string argument, string argumentName)
		{
			if (string.IsNullOrEmpty(argument))
			{
				// Throws ArgumentException, not ArgumentNullException, even when the value is
				// null, so callers catching only the null case will miss it.
				throw new ArgumentException("Null or empty argument.", argumentName);
			}
		}

		/// <summary>
		/// Throws if an enumeration is <c>null</c> or empty.
		/// </summary>
		/// <typeparam name="T">The type.</typeparam>
		/// <param name="argument">The argument.</param>
		/// <param name="argumentName">Name of the argument.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="argument" /> is <c>null</c> or empty.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ThrowIfNullOrEmpty<T>([NullValidation]IEnumerable<T> argument, string argumentName)
		{
			// Any() starts enumerating, so a one-shot sequence loses its first element to this
			// check.
			if (argument == null || !argument.Any())
			{
				throw new ArgumentException("Null or empty enumeration.", argumentName);
			}
		}

		/// <summary>
		/// Verify a not-<c>null</c> and not-empty argument.
		/// </summary>
		/// <param name="argument">The argument.</param>
		/// <param name="argumentName">Name of the argument.</param>
		/// <returns>The supplied argument.</returns>
		/// <exception cref="ArgumentException">Thrown if <paramref name="argument" /> is <c>null</c> or empty.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string VerifyArgumentNotNullOrEmpty([NullValidation] string argument, string argumentName)
		{
			if (string.IsNullOrEmpty(argument))
			{
				throw new ArgumentException("Null or empty argument.", argumentName);
			}

			return argument;
		}
	}
}
