/*
 * Owns memory that must be freed with LocalFree; the existing-handle constructor can wrap a
 * pointer without taking ownership of it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	public sealed class SafeLocalMemHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		internal SafeLocalMemHandle()
			: base(true)
		{
		}

		internal SafeLocalMemHandle(IntPtr existingHandle, bool ownsHandle)
			: base(ownsHandle)
		{
			SetHandle(existingHandle);
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			// LocalFree returns null on success, so a zero result reports the release as
			// successful.
			return UnsafeNativeMethods.LocalFree(handle) == IntPtr.Zero;
		}
	}
}
