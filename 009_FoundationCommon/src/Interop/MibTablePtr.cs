/*
 * Wraps a native table pointer so it is freed with FreeMibTable when the wrapper is disposed or
 * finalized.
 */
using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
    [System.Security.SecurityCritical]
    internal sealed class MibTablePtr : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// base( true ) makes the wrapper own the pointer; zero or -1 counts as invalid.
        /// </summary>
        private MibTablePtr() : base( true )
        {
        }

        [System.Security.SecurityCritical]
        protected override bool ReleaseHandle()
        {
            UnsafeNativeMethods.FreeMibTable( handle );

            return true;
        }
    }
}
