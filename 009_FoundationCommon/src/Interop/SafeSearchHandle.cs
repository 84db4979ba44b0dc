/*
 * Owns a search handle that is closed with FindClose; as a SafeHandleMinusOneIsInvalid, only -1 is
 * treated as invalid, so zero counts as open.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	internal sealed class SafeSearchHandle : SafeHandleMinusOneIsInvalid
	{
		private static readonly IntPtr InvalidHandleValue;

		public SafeSearchHandle() : this(true)
		{
		}

		public SafeSearchHandle(bool ownsHandle) : base(ownsHandle)
		{
		}

		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			if (IsInvalid)
				return false;

			if (!UnsafeNativeMethods.FindClose(handle))
				return false;

			// After a successful FindClose the field is set back to -1, so IsInvalid reads true; a
			// failed close leaves it untouched.
			handle = InvalidHandleValue;
			return true;
		}

		static SafeSearchHandle()
		{
			InvalidHandleValue = new IntPtr(-1);
		}
	}
}
