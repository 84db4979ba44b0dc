/*
 * Queries the system power capabilities once at construction and exposes only whether the machine
 * reports a lid.
 */
using Foundation.Common.Interop;

namespace Foundation.Common.Power
{
    public class PowerCapabilities
    {
        private readonly bool _lidPresent;

        public PowerCapabilities()
        {
            UnsafeNativeMethods.SYSTEM_POWER_CAPABILITIES systemPowerCapabilities = PowerProfiler.GetPowerCapabilities();
            _lidPresent = systemPowerCapabilities.LidPresent;
        }

        public bool LidPresent => _lidPresent;
    }
}
