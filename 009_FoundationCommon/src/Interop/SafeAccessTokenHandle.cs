/*
 * Owns an access token handle closed with CloseHandle; the parameterless constructor takes
 * ownership.
 */
using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
    internal sealed class SafeAccessTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeAccessTokenHandle() : this( true )
        {
        }

        public SafeAccessTokenHandle( bool ownsHandle ) : base( ownsHandle )
        {
        }

        protected override bool ReleaseHandle()
        {
            // An invalid handle reports failure; after a successful close the field is reset to
            // zero.
            if ( IsInvalid )
                return false;

            if ( UnsafeNativeMethods.CloseHandle( handle ) )
            {
                handle = default;
                return true;
            }

            return false;
        }
    }
}
