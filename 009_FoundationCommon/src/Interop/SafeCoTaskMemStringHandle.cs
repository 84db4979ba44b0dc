/*
 * Wraps a pointer to a CoTaskMem-allocated UTF-16 string, reads it as text, and frees it with
 * Marshal.FreeCoTaskMem when the handle is disposed or finalized.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	internal sealed class SafeCoTaskMemStringHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeCoTaskMemStringHandle() : this(true)
		{
		}

		public SafeCoTaskMemStringHandle(bool ownsHandle) : base(ownsHandle)
		{
		}

		public override string ToString()
		{
			// The pointer is read as null-terminated UTF-16 only while the handle is valid and
			// open; otherwise the base text is returned, and a null read becomes an empty string.
			return IsInvalid || IsClosed
				? base.ToString()
				: Marshal.PtrToStringUni(handle) ?? string.Empty;
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			if (IsInvalid)
				return true;

			Marshal.FreeCoTaskMem(handle);
			handle = default(IntPtr);

			return true;
		}
	}
}
