/*
 * Owns a kernel handle and closes it with CloseHandle on disposal; zero and -1 count as invalid
 * and need no native call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	internal sealed class SafeSnapshotHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeSnapshotHandle() : this(true)
		{
		}

		public SafeSnapshotHandle(bool ownsHandle) : base(ownsHandle)
		{
		}

		/// <summary>
		/// Marked so that it is neither inlined nor optimized.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification =
			"I handle IntPtr zero, so I am sure this is safe.")]
		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			// An invalid handle counts as released without a native call.
			if (IsInvalid)
				return true;

			// A failed CloseHandle reports failure and keeps the value; success zeroes the field,
			// so the handle reads as invalid afterwards.
			if (!UnsafeNativeMethods.CloseHandle(handle))
				return false;

			handle = default(IntPtr);
			return true;
		}
	}
}
