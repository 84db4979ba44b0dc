/*
 * Owns a change registration created through the Wsc API and removes it with WscUnRegisterChanges
 * on disposal. Its base class treats only -1 as invalid.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	internal sealed class SafeWscCallbackRegistrationHandle : SafeHandleMinusOneIsInvalid
	{
		public SafeWscCallbackRegistrationHandle() : this(true)
		{
		}

		public SafeWscCallbackRegistrationHandle(bool ownsHandle) : base(ownsHandle)
		{
		}

		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification =
			"I handle IntPtr zero, so I am sure this is safe.")]
		[SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification =
			"As still only defined for x86 and x64 platforms we can safely ignore this.")]
		protected override bool ReleaseHandle()
		{
			if (IsInvalid)
				return true;

			// A failed HRESULT from WscUnRegisterChanges reports the release as failed without
			// touching the field; on success the field is set to zero.
			if (UnsafeNativeMethods.WscUnRegisterChanges(handle).Failed)
				return false;

			handle = default(IntPtr);
			return true;
		}
	}
}
