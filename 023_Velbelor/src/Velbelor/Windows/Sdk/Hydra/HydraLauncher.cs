/*
 * Asks a management service to start a helper process for the current process and packages its
 * reply as connection parameters: the event name, an opened named event, a Process object, the
 * executable path and the process handle. Launch first makes sure the service channel is
 * established, waiting up to 15 seconds for its Establish event, and only then calls the service.
 * Faults returned by the service are turned into local exceptions, chosen by the fault detail's
 * type string. The class also hands out an isolated storage directory through the injected
 * configuration.
 */
using System;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Globalization;
using Velbelor.Windows.Sdk.Management;
using Velbelor.Windows.Sdk.Diagnostics;
using Velbelor.Windows.Sdk.Resources;
using Velbelor.Windows.Rpc;
using NLog;
using Foundation.Common.Threading;
using Foundation.Vpn.Sdk;
using Foundation.ExtProc.Hydra;
using Foundation.Common.Interop;

namespace Velbelor.Windows.Sdk.Hydra
{
    internal sealed class HydraLauncher : IHydraLauncher, IDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HydraLauncher(IExtProcConfiguration e, IServiceCommunication o, IServiceManagement s)
        {
            // Each dependency passes through Guard.NotNull before it is stored, so the other
            // members use these fields without further null checks.
            extProcConfiguration = Guard.NotNull<IExtProcConfiguration>(e, StringTable.Get(1906));
            serviceCommunication = Guard.NotNull<IServiceCommunication>(o, StringTable.Get(1950));
            serviceManagement = Guard.NotNull<IServiceManagement>(s, StringTable.Get(1994));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SubscribeEstablish(EventHandler e)
        {
            // This and UnsubscribeEstablish are the add and remove callbacks given to
            // TaskServices.WaitForEventAsync, so the wait can attach its own handler to Establish
            // and detach it again.
            ServiceCommunication.Establish += e;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnsubscribeEstablish(EventHandler e)
        {
            ServiceCommunication.Establish -= e;
        }

        private Foundation.Vpn.Sdk.IExtProcConfiguration ExtProcConfiguration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return extProcConfiguration; }
        }

        private Velbelor.Windows.Sdk.Management.IServiceCommunication ServiceCommunication
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return serviceCommunication; }
        }

        private Velbelor.Windows.Sdk.Management.IServiceManagement ServiceManagement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return serviceManagement; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<MelraDorConnectParameters> Launch()
        {
            Logger.Trace(StringTable.Get(4432));

            // When the channel already reports itself established, the wait is skipped and the
            // launch request goes out at once.
            if (!ServiceCommunication.IsEstablished)
            {
                // The token source cancels itself after EstablishTimeout. If Establish has not
                // fired by then, the wait ends in OperationCanceledException, which is logged and
                // rethrown as a ServiceManagementException that wraps it.
                using (var cancellation = new CancellationTokenSource(EstablishTimeout))
                {
                    try
                    {
                        await TaskServices.WaitForEventAsync(SubscribeEstablish, UnsubscribeEstablish, cancellation.Token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException exception)
                    {
                        Logger.Error(exception, CultureInfo.InvariantCulture, StringTable.Get(4664), StringTable.Get(4432));
                        throw new ServiceManagementException(StringTable.Get(4738), exception);
                    }
                }
            }

            try
            {
                // The service receives this process's id, cached once per type, and replies with
                // the event name, helper process id, executable path and process handle.
                var result = await ServiceManagement.LaunchHydra(CurrentProcessId).ConfigureAwait(false);

                EventWaitHandle waitHandle;
                // The named event must already exist. If it cannot be opened, the method throws
                // before it looks up the helper process.
                if (!EventWaitHandle.TryOpenExisting(result.EventName, EventWaitHandleRights.FullControl, out waitHandle))
                    throw new WaitHandleCannotBeOpenedException(StringTable.Get(4802));

                // Process.GetProcessById throws ArgumentException when no running process has the
                // returned id.
                var process = Process.GetProcessById(result.ProcessId);
                // The opened wait handle and the Process object are not disposed here. They pass
                // to the returned parameters and so to the caller.
                var parameters = new MelraDorConnectParameters(result.EventName, waitHandle, process, result.ExecutablePath, result.ProcessHandle);
                return parameters;
            }
            catch (FaultException<GenericFault> fault)
            {
                Logger.Error(fault, CultureInfo.InvariantCulture, StringTable.Get(4924), StringTable.Get(4432), fault.Detail);

                // The type string is compared with each table entry in turn, and the first match
                // picks the exception class. Each mapped exception carries the fault's detail
                // message and keeps the fault as its inner exception. An unmatched type falls
                // through to InvalidOperationException.
                var type = fault.Detail.Type;

                if (type == StringTable.Get(5000))
                    throw new FileNotFoundException(fault.Detail.Message, fault);

                if (type == StringTable.Get(5046))
                    throw new DirectoryNotFoundException(fault.Detail.Message, fault);

                if (type == StringTable.Get(5102))
                    throw new IOException(fault.Detail.Message, fault);

                if (type == StringTable.Get(5128))
                    throw new UnauthorizedAccessException(fault.Detail.Message, fault);

                if (type == StringTable.Get(5186))
                    throw new PathTooLongException(fault.Detail.Message, fault);

                if (type == StringTable.Get(5230))
                    throw new NotSupportedException(fault.Detail.Message, fault);

                if (type == StringTable.Get(5276))
                    throw new WaitHandleCannotBeOpenedException(fault.Detail.Message, fault);

                if (type == StringTable.Get(5346))
                    throw new ExtProcException(fault.Detail.Message, fault);

                throw new InvalidOperationException(fault.Detail.Message, fault);
            }
            catch (FaultException fault)
            {
                Logger.Error(fault, CultureInfo.InvariantCulture, StringTable.Get(5382), StringTable.Get(4432));
                throw new InvalidOperationException(StringTable.Get(5448), fault);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetIsolatedStoragePath()
        {
            Logger.Trace(StringTable.Get(2032));
            // The directory path comes entirely from the configuration, called with a fixed name
            // taken from the string table.
            return ExtProcConfiguration.GetOrCreateIsolatedStorageDirectory(StringTable.Get(2080));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Dispose only writes a trace entry. The injected dependencies are left alone.
            Logger.Trace(StringTable.Get(2094));
        }

        private static readonly NLog.ILogger Logger = LogManager.GetCurrentClassLogger();
        private static readonly int CurrentProcessId = Process.GetCurrentProcess().Id;
        /// <summary>
        /// Bounds how long Launch waits for the service channel to become established.
        /// </summary>
        private static readonly TimeSpan EstablishTimeout = TimeSpan.FromSeconds(15);
        private readonly Foundation.Vpn.Sdk.IExtProcConfiguration extProcConfiguration;
        private readonly Velbelor.Windows.Sdk.Management.IServiceCommunication serviceCommunication;
        private readonly Velbelor.Windows.Sdk.Management.IServiceManagement serviceManagement;
    }
}
