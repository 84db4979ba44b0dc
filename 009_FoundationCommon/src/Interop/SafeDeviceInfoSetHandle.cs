/*
 * Owns a SetupAPI device information set and destroys it with SetupDiDestroyDeviceInfoList when
 * disposed; zero and -1 count as invalid, so SafeHandle never passes them to the destroy call.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	internal sealed class SafeDeviceInfoSetHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeDeviceInfoSetHandle()
			: base(true)
		{
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			return UnsafeNativeMethods.SetupDiDestroyDeviceInfoList(handle);
		}
	}
}
