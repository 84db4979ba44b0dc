/*
 * Owns a suspend/resume notification registration and unregisters it with
 * PowerUnregisterSuspendResumeNotification on disposal.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	internal sealed class SafePowerRegisterHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafePowerRegisterHandle() : this(true)
		{
		}

		public SafePowerRegisterHandle(bool ownsHandle) : base(ownsHandle)
		{
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			// The native call returns zero on success, so any other status reports a failed
			// release.
			return UnsafeNativeMethods.PowerUnregisterSuspendResumeNotification(handle) == 0;
		}
	}
}
