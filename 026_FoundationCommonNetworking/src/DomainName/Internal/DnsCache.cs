using System.ComponentModel;
using System.Runtime.InteropServices;
using Foundation.Common.Interop;

namespace Foundation.Common.Networking.DomainName.Internal
{
    /// <summary>
    /// The resolver cache of the DNS Client service.
    /// </summary>
    internal static class DnsCache
    {
        public static void Clear()
        {
            if (!UnsafeNativeMethods.DnsFlushResolverCache())
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
