/*
 * Owns a module handle returned by LoadLibraryExW and frees it with FreeLibrary when disposed. The
 * static helpers all go through LoadLibrary and then either turn the outcome into a success flag,
 * probe the module for an export, or hand back an open instance that can read string resources. A
 * failed load is marked closed straight away, so the native free is never attempted for it.
 */
using NotNullAttribute = Foundation.Annotations.NotNullAttribute;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Foundation.Annotations;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	[SuppressMessage("Microsoft.Performance", "CA1708:IdentifiersShouldDifferByMoreThanCase", Justification =
		"While actually using the new Safe{object} naming convention I chose not to use that convention here but " +
		"to follow Microsoft's convention instead. As that is not how the Code Analysis expects it, it tells me this rule is violated.")]
	public sealed class SafeLoadLibrary : SafeHandleZeroOrMinusOneIsInvalid
	{
		internal SafeLoadLibrary()
			: base(true)
		{
		}

		/// <summary>
		/// Wraps a handle obtained elsewhere; with ownsHandle false, disposing the wrapper leaves
		/// the module loaded.
		/// </summary>
		internal SafeLoadLibrary(IntPtr existingHandle, bool ownsHandle)
			: base(ownsHandle)
		{
			SetHandle(existingHandle);
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		public static SafeLoadLibrary LoadLibrary(string library, bool asDataFile)
		{
			Check.NotEmpty(library, nameof(library));

			// The native call returns this type directly; asDataFile selects flag value 0x2,
			// otherwise no flags are passed.
			var handle = UnsafeNativeMethods.LoadLibraryExW(library, IntPtr.Zero, (uint)(asDataFile ? 0x2 : 0));
			// A failed load is marked closed, so disposing it never calls FreeLibrary on an
			// invalid value.
			if (handle.IsInvalid)
				handle.SetHandleAsInvalid();

			return handle;
		}

		public static bool TryLoadLibrary(string library, bool asDataFile, out SafeLoadLibrary handle)
		{
			Check.NotEmpty(library, nameof(library));

			// On failure the out parameter still holds the instance, already disposed, so it is
			// only usable when true is returned.
			handle = LoadLibrary(library, asDataFile);
			if (!handle.IsInvalid)
				return true;

			handle.Dispose();
			return false;
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		public static bool MethodExists([NotNull] string library, [NotNull] string methodName)
		{
			Check.NotEmpty(library, nameof(library));

			// A failed load yields false; otherwise the result is whether GetProcAddress finds
			// methodName in the module.
			var handle = LoadLibrary(library, false);
			if (handle.IsInvalid)
				return false;

			return UnsafeNativeMethods.GetProcAddress(handle, methodName) != IntPtr.Zero;
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		public static bool EnsureLibraryLoaded(string library)
		{
			Check.NotEmpty(library, nameof(library));

			// The using block frees the module again right away, so only the success of the load
			// is reported.
			using (var handle = LoadLibrary(library, false))
				return !handle.IsInvalid;
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		public string LoadString(int id)
		{
			// Reads resource id into a 260-character buffer; a zero result, meaning nothing was
			// copied, becomes null.
			var builder = new StringBuilder(260);
			var result = UnsafeNativeMethods.LoadString(handle, (uint)id, builder, builder.Capacity + 1);

			return result == 0 ? null : builder.ToString();
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			return UnsafeNativeMethods.FreeLibrary(handle);
		}
	}
}
