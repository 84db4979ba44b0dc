using System;
using System.Runtime.CompilerServices;
using Foundation.Common.Interop;

namespace Foundation.Common
{
	/// <summary>
	/// Represents a language resource library.
	/// </summary>
	public sealed class ResourceLibrary : IDisposable
	{
		private readonly SafeLoadLibrary library;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceLibrary" /> class.
		/// </summary>
		/// <param name="libraryName">The library name.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="libraryName"/> is <c>null</c> or empty.</exception>
		/// <exception cref="DllNotFoundException">Thrown if the given library name cannot be found.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceLibrary(string libraryName)
		{
			if (string.IsNullOrEmpty(libraryName))
			{
				throw new ArgumentException("Null or empty argument.", "libraryName");
			}

			// The handle is checked for validity instead of relying on an exception from the load
			// call.
			var lib = SafeLoadLibrary.LoadLibrary(libraryName, true);

			if (lib.IsInvalid)
			{
				// A failed load is reported as DllNotFoundException whatever the underlying Win32
				// error was.
				throw new DllNotFoundException("The given library does not exist.");
			}

			this.library = lib;
		}

		/// <summary>
		/// Gets a string from the library.
		/// </summary>
		/// <param name="id">Resource identifier of the string data.</param>
		/// <returns>The string.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetString(int id)
		{
			// Result for a missing id depends on SafeLoadLibrary.LoadString; nothing here checks
			// it.
			return library.LoadString(id);
		}

		/// <summary>
		/// Performs application defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// The null check covers a partly constructed instance.
			library?.Dispose();
		}
	}
}
