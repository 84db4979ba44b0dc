/*
 * Starts the VelbelorSvc Windows service and waits for it to report readiness through a named
 * global event; stopping sets a second named event. Each instance creates both random event names
 * in its constructor and hands them to the service as start arguments. Launch starts the service
 * through ServiceController. Only when this call actually started the service does Launch then
 * wait up to 10 seconds for the ready event. Stop opens or creates the stop event and sets it.
 * Every failure is logged and turned into a false result instead of an exception.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Threading;
using NLog;

namespace Velbelor.Windows.Sdk.Management
{
    [PublicAPI]
    public class ServiceLauncher : IServiceLauncher
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private const string ServiceName = "VelbelorSvc";

        /// <summary>
        /// Both names are fixed for the lifetime of this instance, so Stop signals the same stop
        /// event that Launch passed to the service.
        /// </summary>
        private readonly string _readyEventName;
        private readonly string _stopEventName;

        public ServiceLauncher()
        {
            // The Global\\ prefix puts the event in the global kernel namespace, where processes
            // in other sessions can open it by the same name.
            _readyEventName = $"Global\\{CreateRandomEventName()}";
            _stopEventName = $"Global\\{CreateRandomEventName()}";
        }

        public async Task<bool> Launch()
        {
            Logger.Trace(nameof(Launch));

            // These are passed as service start arguments, for example "--ready Global\\<16 hex
            // digits> --stop Global\\<16 hex digits>".
            var parameters = new[] { "--ready", _readyEventName, "--stop", _stopEventName };
            var launchResult = LaunchService(parameters);

            if (launchResult == LaunchResult.Failed)
                return false;

            // An already running service counts as success at once, without waiting for the ready
            // event.
            if (launchResult == LaunchResult.AlreadyLaunched)
                return true;

            var timeout = TimeSpan.FromSeconds(10);
            if (!await WaitForReadyEvent(timeout).ConfigureAwait(false))
                return false;

            return true;
        }

        public bool Stop()
        {
            Logger.Trace(nameof(Stop));

            try
            {
                // The constructor opens the event if it already exists and creates it otherwise.
                // Stop reports success once Set returns true, whether or not anything is waiting
                // on the event.
                using (var stopEwh = new EventWaitHandle(false, EventResetMode.ManualReset, _stopEventName))
                {
                    if (!stopEwh.Set())
                    {
                        Logger.Error(CultureInfo.InvariantCulture,
                            "{0}: Failed to signal stop event to the service.", nameof(Stop));

                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture,
                    "{0}: Failed to signal stop event to the service due to unexpected exception,", nameof(Stop));

                return false;
            }

            return true;
        }

        private enum LaunchResult
        {
            Success,
            AlreadyLaunched,
            Failed
        }

        /// <summary>
        /// Starts VelbelorSvc.exe from the directory of the executing assembly as a plain process.
        /// Returns AlreadyLaunched when a process with that name is already running from the same
        /// path, compared case-insensitively.
        /// </summary>
        private LaunchResult LaunchExecutable(string[] parameters)
        {
            var directory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var fileName = "VelbelorSvc.exe";
            // When the assembly location has no directory, Process.Start gets the bare file name.
            var executablePath = directory != null ? Path.Combine(directory, fileName) : fileName;
            // The arguments are joined with single spaces and no quoting; the generated event
            // names contain no spaces.
            var args = string.Join(" ", parameters);

            try
            {
                var processes = Process.GetProcessesByName(ServiceName);
                // Reading MainModule can throw, for example when access to another process is
                // denied; the catch below then turns this into Failed.
                var isAlreadyRunning = processes.Any(x => string.Equals(x.MainModule?.FileName, executablePath, StringComparison.OrdinalIgnoreCase));

                if (isAlreadyRunning)
                    return LaunchResult.AlreadyLaunched;

                // Disposing the Process object releases only the handle, and the started process
                // keeps running.
                using (var proc = Process.Start(executablePath, args))
                {
                    if (proc == null)
                    {
                        Logger.Error(CultureInfo.InvariantCulture,
                            "{0}: Failed to start the process, result is null.", nameof(LaunchExecutable));

                        return LaunchResult.Failed;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture,
                    "{0}: Failed to start the process due to unexpected exception.", nameof(LaunchExecutable));

                return LaunchResult.Failed;
            }

            return LaunchResult.Success;
        }

        private LaunchResult LaunchService(string[] parameters)
        {
            var timeout = TimeSpan.FromSeconds(10);

            try
            {
                using (var controller = new ServiceController(ServiceName))
                {
                    // If the service is not installed, reading Status throws and the catch returns
                    // Failed.
                    if (controller.Status == ServiceControllerStatus.Running)
                        return LaunchResult.AlreadyLaunched;

                    controller.Start(parameters);
                    // Throws if the service does not reach Running within 10 seconds, which the
                    // catch also maps to Failed.
                    controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture,
                    "{0}: Failed to start the service due to unexpected exception.", nameof(Launch));

                return LaunchResult.Failed;
            }

            return LaunchResult.Success;
        }

        private async Task<bool> WaitForReadyEvent(TimeSpan timeout)
        {
            try
            {
                // Grants the Everyone (World) SID full control, so a process under any account can
                // open and set the ready event.
                var readyEwhSecurity = new System.Security.AccessControl.EventWaitHandleSecurity();
                var readyEwhAccessRule = new System.Security.AccessControl.EventWaitHandleAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                    System.Security.AccessControl.EventWaitHandleRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                
                readyEwhSecurity.AddAccessRule(readyEwhAccessRule);

                // If the service already created the event, this opens it. Because the event is
                // manual-reset, a Set made before this wait still lets WaitOne return true.
                using (var readyEwh = new EventWaitHandle(false, EventResetMode.ManualReset, _readyEventName, out var _, readyEwhSecurity))
                {
                    // WaitOne blocks, so it runs on a thread-pool thread to keep Launch
                    // asynchronous; false means the timeout passed without the event being set.
                    if (!await Task.Run(() => readyEwh.WaitOne(timeout)).ConfigureAwait(false))
                    {
                        Logger.Error(CultureInfo.InvariantCulture,
                            "{0}: Timeout while waiting until the service is ready.", nameof(Launch));

                        return false;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture,
                    "{0}: Failed to wait until the service is ready due to unexpected exception.", nameof(Launch));

                return false;
            }
        }

        private static string CreateRandomEventName()
        {
            // The tick value only sizes the buffer at 8 bytes, and the generator overwrites all of
            // them. The result is 16 uppercase hex digits, since the 23-character form "AB-CD-…"
            // loses its 7 dashes.
            var result = BitConverter.GetBytes(DateTime.Now.Ticks);

            try
            {
                using (var rnd = new RNGCryptoServiceProvider())
                {
                    rnd.GetBytes(result);
                }
            }
            catch
            {
                // If the random generator fails, a GUID in N format gives 32 uppercase hex digits
                // instead.
                return Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture).ToUpperInvariant();
            }

            return BitConverter.ToString(result).Replace("-", string.Empty).ToUpperInvariant();
        }
    }
}
