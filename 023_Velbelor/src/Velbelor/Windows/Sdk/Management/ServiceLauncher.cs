/*
 * Starts the Windows service named Velbelor.Windows.Netcrusher and coordinates with it through
 * named events whose names carry a random session id. Launch passes both event names to the
 * service as start arguments. If the service was already running, Launch reports success straight
 * away. If the service was started now, Launch waits up to ten seconds for the launch event to be
 * signalled. Stop opens the stop event by name and sets it.
 */
using NLog;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common.Threading;

namespace Velbelor.Windows.Sdk.Management
{
    public class ServiceLauncher : Windows.Sdk.Management.IServiceLauncher
    {
        /// <summary>
        /// Created once in the static constructor and shared by all instances.
        /// </summary>
        private static readonly ILogger logger;
        /// <summary>
        /// Both event names are fixed at construction, so Launch and Stop on the same instance use
        /// the same names.
        /// </summary>
        private readonly string launchEventName;
        private readonly string stopEventName;

        /// <summary>
        /// Success means the service or process was started by this call; Launched means it was
        /// found already running, so no launch signal is awaited.
        /// </summary>
        private enum LaunchResult
        {
            Success = 0,
            Launched = 1,
            Error = 2
        }

        static ServiceLauncher()
        {
            logger = LogManager.GetCurrentClassLogger();
        }

        public ServiceLauncher()
        {
            launchEventName = string.Format(CultureInfo.InvariantCulture, "Velbelor.Windows.Netcrusher.{0}.Launch", GetSessionId());
            // Each name gets its own GetSessionId call, so the ids embedded in the two names come
            // from separate random draws.
            stopEventName = string.Format(CultureInfo.InvariantCulture, "Velbelor.Windows.Netcrusher.{0}.Launch", GetSessionId());
        }

        public async Task<bool> Launch()
        {
            logger.Trace("Velbelor");

            string[] args = { "--logicalName", this.launchEventName, "--stopName", this.stopEventName};
            // StartService is the only starter used here; the executable path in LaunchExecutable
            // is not reached from Launch.
            ServiceLauncher.LaunchResult result = this.StartService(args);
            if(result == LaunchResult.Error)
            {
                return false;
            }

            if(result == LaunchResult.Launched)
            {
                return true;
            }

            // The ten-second wait only happens for a fresh start; an already running service
            // returns true without any signal.
            TimeSpan timeout = TimeSpan.FromSeconds(10);
            return await this.WaitForLaunchAsync(timeout).ConfigureAwait(false);
        }

        public bool Stop()
        {
            logger.Trace("Entering");

            try
            {
                // Constructing a named EventWaitHandle opens the event if it exists or creates it
                // if not, so Set succeeds even when no listener holds the event.
                using (var launchedEvent = new EventWaitHandle(false /* non signalled */, EventResetMode.ManualReset, this.stopEventName))
                {
                    if(!launchedEvent.Set())
                    {
                        logger.Error(CultureInfo.InvariantCulture, "Set stop event returned false. ({0})", "Entering");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, CultureInfo.InvariantCulture, "Open/set NetCrusherLogicalName event has failed ({0})", "Entering");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The 8-byte buffer first holds the clock ticks, then is overwritten with random bytes,
        /// giving 16 uppercase hex characters. If the random provider throws, a 32-character
        /// uppercase GUID without dashes is returned instead.
        /// </summary>
        internal static string GetSessionId()
        {
            var buffer = BitConverter.GetBytes(DateTime.Now.Ticks);

            try
            {
                using (var rng = new RNGCryptoServiceProvider())
                {
                    rng.GetBytes(buffer);
                }
            }
            catch
            {
                return Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture).ToUpperInvariant();
            }

            return BitConverter.ToString(buffer).Replace("-", string.Empty).ToUpperInvariant();
        }

        private LaunchResult LaunchExecutable(string[] parameters)
        {
            var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var fileName = ".\\Velbelor.Windows.Netcrusher.exe";
            // The path points next to the executing assembly; if the directory can't be resolved,
            // the bare relative name is used.
            string filePath = assemblyPath != null ? Path.Combine(assemblyPath, fileName) : fileName;

            var arguments = string.Join(" ", parameters);

            try
            {
                var processes = Process.GetProcessesByName("Velbelor.Windows.Netcrusher");
                // Any same-named process whose main module path equals filePath (ignoring case)
                // counts as already running.
                if(processes.Any(process => string.Equals(process.MainModule?.FileName, filePath, StringComparison.OrdinalIgnoreCase)))
                {
                    return LaunchResult.Launched;
                }

                // Process.Start returns null when no new process was started; disposing the
                // Process object only releases the handle and leaves the process running.
                using (var process = Process.Start(filePath, arguments))
                {
                    if(process == null)
                    {
                        logger.Error(CultureInfo.InvariantCulture, "Launch failed. ({0})", filePath);
                        return LaunchResult.Error;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, CultureInfo.InvariantCulture, "Errored while executing a service. ({0})", filePath);
                return LaunchResult.Error;
            }

            return LaunchResult.Success;
        }

        private LaunchResult StartService(string[] args)
        {
            var timeout = TimeSpan.FromSeconds(10);

            try
            {
                using (var service = new ServiceController("Velbelor.Windows.Netcrusher"))
                {
                    // Reading Status throws when no such service is installed, which the catch
                    // turns into Error.
                    if (service.Status == ServiceControllerStatus.Running)
                    {
                        return LaunchResult.Launched;
                    }

                    service.Start(args);
                    // WaitForStatus throws on timeout, so a service that doesn't reach Running
                    // within ten seconds also ends as Error.
                    service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, CultureInfo.InvariantCulture, "Failed to start service. ({0})", "Velbelor");
                return LaunchResult.Error;
            }

            return LaunchResult.Success;
        }

        private async Task<bool> WaitForLaunchAsync(TimeSpan timeout)
        {
            try
            {
                var eventSecurity = new EventWaitHandleSecurity();

                // The rule grants full control to the world SID, so a process under any account,
                // such as the service, can open and signal the event.
                var everyoneRule = new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), EventWaitHandleRights.FullControl, AccessControlType.Allow);

                eventSecurity.AddAccessRule(everyoneRule);

                bool createdNew;
                using (var launchedEvent = new EventWaitHandle(false /* non signalled */, EventResetMode.ManualReset, this.launchEventName, out createdNew, eventSecurity))
                {
                    // A false result from the wait means the event wasn't signalled within the
                    // timeout.
                    if(!await launchedEvent.WaitOneAsync(timeout).ConfigureAwait(false))
                    {
                        logger.Error(CultureInfo.InvariantCulture, "Launcher has timed out. ({0})", "Velbelor");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, CultureInfo.InvariantCulture, "Open/wait NetCrusherLogicalName event has failed ({0})", "Velbelor");
                return false;
            }
            return true;
        }
    }
}
