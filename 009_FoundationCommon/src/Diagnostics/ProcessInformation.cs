/*
 * Wraps Win32 queries for the times and memory counters of a process. The current-process methods
 * open a handle with ProcessHandle.FromCurrent, pass it to the method that takes a handle, and
 * dispose the handle when that call returns. Each Try method returns the native call's success
 * flag and hands back a default value when the call fails.
 */
using System.Runtime.InteropServices;
using Foundation.Annotations;
using Foundation.Common.Interop;

namespace Foundation.Common.Diagnostics
{
    public sealed class ProcessInformation
    {
        #region Members
        public static bool TryQueryCurrentProcessTimes(out ProcessThreadTimes processTimes)
        {
            using (var processHandle = ProcessHandle.FromCurrent())
            {
                return TryQueryProcessTimes(processHandle, out processTimes);
            }
        }
        public static bool TryQueryCurrentProcessMemoryCounters(out ProcessMemoryCounters counters)
        {
            using (var processHandle = ProcessHandle.FromCurrent())
            {
                return TryQueryProcessMemoryCounters(processHandle, out counters);
            }
        }
        internal static bool TryQueryProcessFullImageName(ProcessHandle processHandle, out string fullImageName)
        {
            Check.NotNull(processHandle, nameof(processHandle));

            return processHandle.TryQueryFullImageName(out fullImageName);
        }
        internal static bool TryQueryProcessTimes(ProcessHandle processHandle, out ProcessThreadTimes processTimes)
        {
            Check.NotNull(processHandle, nameof(processHandle));

            // GetProcessTimes fills four FILETIME values in 100-nanosecond units: creation and
            // exit are points in time, while kernel and user are durations.
            bool considered = UnsafeNativeMethods.GetProcessTimes(
                processHandle.SafeWaitHandle,
                out long creationTime,
                out long exitTime,
                out long kernelTime,
                out long userTime);

            processTimes = considered ? new ProcessThreadTimes(
                creationTime,
                exitTime,
                kernelTime,
                userTime) : default;

            return considered;
        }
        internal static bool TryQueryProcessMemoryCounters(ProcessHandle processHandle, out ProcessMemoryCounters counters)
        {
            Check.NotNull(processHandle, nameof(processHandle));

            // The size of the extended structure goes both into its cb field and into the size
            // argument, so the call knows which structure layout it is filling.
            uint cb = (uint)Marshal.SizeOf(typeof(UnsafeNativeMethods.PROCESS_MEMORY_COUNTERS_EX));
            var info = new UnsafeNativeMethods.PROCESS_MEMORY_COUNTERS_EX
            {
                cb = cb
            };

            bool considered = UnsafeNativeMethods.GetProcessMemoryInfo(processHandle.SafeWaitHandle, out info, cb);

            counters = considered ? new ProcessMemoryCounters(info) : default;

            return considered;
        }
        #endregion
    }
}
