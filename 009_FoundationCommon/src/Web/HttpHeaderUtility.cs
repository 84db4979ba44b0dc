/*
 * Caches the native user-agent string on first read; concurrent first reads may each query it.
 */
namespace Foundation.Common.Web
{
    using Foundation.Common.Interop;

    public static class HttpHeaderUtility
    {
        private static volatile string s_systemUserAgent;

        public static string SystemUserAgent => s_systemUserAgent ?? (s_systemUserAgent = UnsafeNativeMethods.ObtainUserAgentString());
    }
}
