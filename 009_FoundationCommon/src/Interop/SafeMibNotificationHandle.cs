/*
 * Owns a registration returned by a MIB change notification call and cancels it with
 * CancelMibChangeNotify2 on disposal.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	internal sealed class SafeMibNotificationHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		internal SafeMibNotificationHandle()
			: base(true)
		{
		}

		internal SafeMibNotificationHandle(bool ownsHandle)
			: base(ownsHandle)
		{
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			// An invalid handle needs no cancel call.
			if (IsInvalid)
				return true;

			// A failing status, converted to an HRESULT, reports the release as failed and leaves
			// the field unchanged; on success the field is zeroed, so IsInvalid reads true
			// afterwards.
			if (!UnsafeNativeMethods.CancelMibChangeNotify2(handle).ToHRESULT().Succeeded)
				return false;

			handle = default(IntPtr);
			return true;
		}
	}
}
