/*
 * Reads the system power capabilities through GetPwrCapabilities and turns a false return into a
 * Win32ErrorException carrying the last Win32 error code.
 */
using System.Runtime.InteropServices;
using Foundation.Common.Interop;

namespace Foundation.Common.Power
{
    internal static class PowerProfiler
    {
        public static UnsafeNativeMethods.SYSTEM_POWER_CAPABILITIES GetPowerCapabilities()
        {
            if (!UnsafeNativeMethods.GetPwrCapabilities(out var systemPowerCapabilities))
            {
                throw new Win32ErrorException(Marshal.GetLastWin32Error(), "Could not get power capabilities.");
            }

            return systemPowerCapabilities;
        }
    }
}
