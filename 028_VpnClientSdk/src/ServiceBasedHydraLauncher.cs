/*
 * Starts the hydra process through a management service instead of spawning it from this process.
 * Launch first waits, up to a fixed timeout, for the service channel to be established. It then
 * asks the service to launch the process for the current process id, opens the named ready event
 * the service reports, and wraps the event, process and handle into connection parameters. RPC
 * faults carrying a GenericFault are turned back into local exception types by their type name.
 * GetIsolatedStoragePath and Dispose only delegate or log.
 */
namespace Velbelor.Windows.Sdk
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Diagnostics;
    using System.Security.AccessControl;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;

    using Foundation.Annotations;
    using Foundation.Common.Interop;
    using Foundation.Common.Threading;
    using Foundation.ExtProc;
    using Foundation.ExtProc.Hydra;
    using Foundation.Vpn.Sdk;

    using Velbelor.Windows.Sdk.Management;
    using Velbelor.Windows.Rpc;

    using NLog;

    /// <summary>
    /// Represents the server launcher that utilizes the Velbelor Service to launch the hydra process.
    /// </summary>
    internal sealed class ServiceBasedHydraLauncher : IHydraLauncher
    {
        /// <summary>
        /// Fixed key, so every call to GetIsolatedStoragePath asks for the same directory.
        /// </summary>
        private const string IsolatedStorageKey = "melrador";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Read once per process; it is the id sent to the service with each launch request.
        /// </summary>
        private static readonly int ProcessId = Process.GetCurrentProcess().Id;
        /// <summary>
        /// Upper bound on waiting for the service channel in Launch; past it, Launch throws
        /// ServiceManagementException.
        /// </summary>
        private static readonly TimeSpan ServiceCommunicationTimeout = TimeSpan.FromSeconds(15);

        public ServiceBasedHydraLauncher(
            IExtProcConfiguration extProcConfiguration,
            IServiceCommunication serviceCommunication,
            IServiceManagement serviceManagement)
        {
            ExtProcConfiguration = Check.NotNull(extProcConfiguration, nameof(extProcConfiguration));
            ServiceCommunication = Check.NotNull(serviceCommunication, nameof(serviceCommunication));
            ServiceManagement = Check.NotNull(serviceManagement, nameof(serviceManagement));
        }

        private IExtProcConfiguration ExtProcConfiguration { get; }

        private IServiceCommunication ServiceCommunication { get; }

        private IServiceManagement ServiceManagement { get; }

        /// <summary>
        /// Launches the server.
        /// </summary>
        /// <returns>The parameters of the launched session (authentication token, port, PID and handle to the process).</returns>
        /// <exception cref="Exception">If the server cannot be started.</exception>
        public async Task<MelraDorConnectParameters> Launch()
        {
            Logger.Trace("Launch");
            // Waiting happens only when the channel is not yet up; an established channel goes
            // straight to the launch request.
            if (!ServiceCommunication.IsEstablished)
            {
                using (CancellationTokenSource cts = new CancellationTokenSource(ServiceCommunicationTimeout))
                {
                    try
                    {
                        // Completes on the first Establish event, as the filter accepts any
                        // arguments. Both lambdas wrap the same handler in an EventHandler, and
                        // such wrappers compare equal, so the removal finds the delegate that was
                        // added.
                        await TaskServices.WaitForEventAsync<EventArgs>(
                            handler => ServiceCommunication.Establish += new EventHandler(handler),
                            handler => ServiceCommunication.Establish -= new EventHandler(handler),
                            _ => true,
                            cts.Token)
                            .ConfigureAwait(false);
                    }
                    catch (OperationCanceledException ex)
                    {
                        Logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Service communication timeout.", nameof(Launch));
                        // A timeout is reported as a ServiceManagementException with the
                        // cancellation as its inner exception.
                        throw new ServiceManagementException("Service communication timeout.", ex);
                    }
                }
            }

            try
            {
                LaunchHydraResult result = await ServiceManagement.LaunchHydra(ProcessId).ConfigureAwait(false);
                // The ready event is opened by the name the service returned. A missing event
                // throws WaitHandleCannotBeOpenedException, which the FaultException handlers
                // below do not catch, so it reaches the caller unchanged.
                if (!EventWaitHandle.TryOpenExisting(result.EventName, EventWaitHandleRights.FullControl, out EventWaitHandle eventWaitHandle))
                {
                    throw new WaitHandleCannotBeOpenedException("Failed to open hydra RPC interface ready event wait handle!");
                }

                // GetProcessById throws ArgumentException if the reported process is no longer
                // running, and that exception also passes through uncaught.
                Process hydraProcess = Process.GetProcessById(result.ProcessId);
                return new MelraDorConnectParameters(result.EventName, eventWaitHandle, hydraProcess, result.ExecutablePath, result.ProcessHandle);
            }
            catch (FaultException<GenericFault> fex)
            {
                Logger.Error(fex, CultureInfo.InvariantCulture, "{0}: Failed to start the hydra: {1}.", nameof(Launch), fex.Detail);
                // Detail.Type is matched against exception type names. A fault typed IOException
                // becomes a new IOException with the fault's message and the fault as inner
                // exception, while an unlisted name such as TimeoutException becomes
                // InvalidOperationException.
                switch (fex.Detail.Type)
                {
                    case nameof(FileNotFoundException):
                        throw new FileNotFoundException(fex.Detail.Message, fex);
                    case nameof(DirectoryNotFoundException):
                        throw new DirectoryNotFoundException(fex.Detail.Message, fex);
                    case nameof(IOException):
                        throw new IOException(fex.Detail.Message, fex);
                    case nameof(UnauthorizedAccessException):
                        throw new UnauthorizedAccessException(fex.Detail.Message, fex);
                    case nameof(PathTooLongException):
                        throw new PathTooLongException(fex.Detail.Message, fex);
                    case nameof(NotSupportedException):
                        throw new NotSupportedException(fex.Detail.Message, fex);
                    case nameof(WaitHandleCannotBeOpenedException):
                        throw new WaitHandleCannotBeOpenedException(fex.Detail.Message, fex);
                    case nameof(ExtProcException):
                        throw new ExtProcException(fex.Detail.Message, fex);
                    default:
                        throw new InvalidOperationException(fex.Detail.Message, fex);
                }
            }
            catch (FaultException ex)
            {
                // This handler must follow the generic one: FaultException<GenericFault> derives
                // from FaultException, and the compiler rejects a broader catch placed first.
                Logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Failed to start the hydra.", nameof(Launch));
                throw new InvalidOperationException("Unexpected RPC exception occured.", ex);
            }
        }

        /// <summary>
        /// Returns the path to the server isolated storage directory.
        /// </summary>
        /// <returns>The path.</returns>
        /// <exception cref="Exception">If the isolated storage has not been initialized.</exception>
        public string GetIsolatedStoragePath()
        {
            Logger.Trace("GetIsolatedStoragePath");
            // The path comes from ExtProcConfiguration; this class keeps no copy of it.
            return ExtProcConfiguration.GetOrCreateIsolatedStorageDirectory(IsolatedStorageKey);
        }

        /// <summary>
        /// Performs the clean-up.
        /// </summary>
        public void Dispose()
        {
            // Nothing is held to release; the process and wait handle opened in Launch are handed
            // to the caller in the returned parameters.
            Logger.Trace("Dispose");
        }
    }
}
