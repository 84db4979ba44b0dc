/*
 * Reports the installed Internet Explorer version by reading the svcVersion value, then the
 * Version value, from the Internet Explorer key under HKEY_LOCAL_MACHINE. The result is parsed
 * once and cached in a static field. A missing, unreadable or unparsable value yields an empty
 * Version (0.0), which is cached too, so the registry is read only on the first call.
 */
using System;
using System.Runtime.CompilerServices;

namespace Foundation.Common
{
    /// -------------------------------------------------------------------------------------------------
    /// <summary>
    ///    Browser version detection.
    /// </summary>
    /// -------------------------------------------------------------------------------------------------
    public static class BrowserVersion
    {
        private static Version internetExplorerVersion;
        public static Version InternetExplorer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A cached result, including the 0.0 fallback, is returned without reading the
                // registry again.
                if (internetExplorerVersion != null)
                {
                    return internetExplorerVersion;
                }

                var version = GetVersionString();
                // TryParse writes null into the field on failure, so the fallback below must
                // replace it; whitespace input skips parsing entirely.
                if (string.IsNullOrWhiteSpace(version) || !Version.TryParse(version, out internetExplorerVersion))
                {
                    internetExplorerVersion = new Version();
                }

                return internetExplorerVersion;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetVersionString()
        {
            // svcVersion takes precedence over Version when both are present.
            var version = GetRegistryValue("svcVersion");
            if (!string.IsNullOrEmpty(version))
                return version;

            version = GetRegistryValue("Version");
            if (!string.IsNullOrEmpty(version))
                return version;

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetRegistryValue(string key) 
        {
            try
            {
                using(var registryKey = Microsoft.Win32.Registry.LocalMachine
                        .OpenSubKey(@"Software\Microsoft\Internet Explorer"))
                    return registryKey?.GetValue(key) as string;
            }
            catch (System.Security.SecurityException)
            {}
            
            return null;
        }
    }
}
