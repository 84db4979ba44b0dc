/*
 * Treats Security Center as supported whenever the operating system is not a server edition.
 */
using Foundation.Annotations;
using Foundation.Common.Runtime;

namespace Foundation.Common.SecurityCenter
{
    [PublicAPI]
    public static class WscServiceHelper
    {
        public static bool IsWscSupported => !OsVersion.IsWindowsServer;
    }
}
