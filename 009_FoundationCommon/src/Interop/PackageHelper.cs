/*
 * Resolves indirect resource strings and derives app container SID strings through native calls,
 * returning null on failure instead of throwing.
 */
using System;
using System.Text;

namespace Foundation.Common.Interop
{
    public static class PackageHelper
    {
        public static string GetIndirectString( string indirectString )
        {
            var stringBuilder = new StringBuilder( 1024 );
            var hr = UnsafeNativeMethods.SHLoadIndirectString( indirectString, stringBuilder, stringBuilder.Capacity, IntPtr.Zero );

            // Any nonzero HRESULT yields null rather than an exception.
            if ( hr != 0 )
                return null;

            return stringBuilder.ToString();
        }

        public static string GetAppContainerSid( string name )
        {
            string sid = null;
            var hr = UnsafeNativeMethods.DeriveAppContainerSidFromAppContainerName( name, out var ptrSid );

            // sid stays null unless the derivation succeeded.
            if ( hr == 0 )
            {
                try
                {
                    UnsafeNativeMethods.ConvertSidToStringSid( ptrSid, out sid );
                }
                finally
                {
                    UnsafeNativeMethods.FreeSid( ptrSid );
                }
            }

            return sid;
        }
    }
}
