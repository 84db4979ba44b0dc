/*
 * Owns a native MIB table pointer and frees it through FreeMibTable when the handle is released.
 */
namespace Foundation.Common.Networking.Interop
{
    using System.Runtime.CompilerServices;
    using System.Security;
    using Microsoft.Win32.SafeHandles;

    [SecurityCritical]
    internal sealed class MibTablePtr : SafeHandleZeroOrMinusOneIsInvalid
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MibTablePtr()
            : base(true)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            // Called only for a valid handle, so zero and minus one never reach FreeMibTable.
            UnsafeNativeMethods.FreeMibTable(handle);
            return true;
        }
    }
}
