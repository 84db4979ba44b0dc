/*
 * Reboots, shuts down or logs off by running Shutdown.exe without a window, appending -f when
 * forced. It returns the tool's exit code, or -1 if no process was started. LockScreen instead
 * calls LockWorkStation directly.
 */
using System.Diagnostics;
using Foundation.Common.Interop;

namespace Foundation.Common.Power
{
    public static class ShutdownHelper
    {
        public static int Reboot(bool force = false)
        {
            // -r requests a reboot, and -t 10 delays it by ten seconds.
            var argument = "-r -t 10";

            return InvokeShutdown(force, argument);
        }

        public static int Shutdown(bool force = false)
        {
            var argument = "-s -t 10";

            return InvokeShutdown(force, argument);
        }

        public static int LogOffUser(bool force = false)
        {
            var argument = "-l";

            return InvokeShutdown(force, argument);
        }

        public static void LockScreen()
        {
            NativeMethods.LockWorkStation();
        }

        private static int InvokeShutdown(bool force, string argument)
        {
            if (force)
            {
                // Example: Reboot(true) builds the argument string "-r -t 10 -f".
                argument += " -f";
            }

            using (var process = System.Diagnostics.Process.Start(
                       new ProcessStartInfo("Shutdown.exe", argument) {CreateNoWindow = true, UseShellExecute = false}))
            {
                if (process != null)
                {
                    // Blocks the caller until Shutdown.exe exits, so the exit code is final.
                    process.WaitForExit();
                    return process.ExitCode;
                }

                return -1;
            }
        }
    }
}
