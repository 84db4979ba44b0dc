/*
 * Routes calls to a management service through a channel that exists only after the service is
 * launched and a channel is taken from the communication object. The constructor hooks the drop
 * and establish events and starts the first reset. Calls go through RpcInvokeAsync, which awaits
 * the current completion source, so early calls wait for the channel or receive the launch
 * failure. A timer drives retries: a drop resets at once and then every ten seconds, an establish
 * event stops the timer, and a reset that ends without an established connection rearms it.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading.Tasks;
using Velbelor.Windows.Rpc;
using Foundation.Common.Threading;
using NLog;
using System.Threading;
using IEC = Velbelor.Windows.Sdk.Management.IServiceCommunication;
namespace Velbelor.Windows.Sdk.Management
{
    internal sealed class ServiceManagement : IServiceManagement
    {
        private static readonly ILogger LOG = LogManager.GetCurrentClassLogger();
        private static readonly TimeSpan RESET_DELAY = TimeSpan.FromSeconds(10d);
        private readonly Timer resetTimer;
        /// <summary>
        /// Completed by ResetChannel with either the channel or the launch error, and replaced only
        /// once it has completed.
        /// </summary>
        private TaskCompletionSource<IManagementChannel> resetTcs;
        private readonly IServiceCommunication m_serviceCommunication;
        private readonly IServiceLauncher m_serviceLauncher;
        public ServiceManagement(IEC serviceCommunication, IServiceLauncher serviceLauncher)
        {
            m_serviceCommunication = serviceCommunication.ThrowIfNull(1950);
            m_serviceLauncher = serviceLauncher.ThrowIfNull(4460);

            // This constructor leaves the timer idle until Change is called by a drop or a failed
            // reset.
            resetTimer = new Timer(HandleResetTimerTick);
            ServiceCommunication.Drop += HandleDrop;
            ServiceCommunication.Establish += HandleEstablish;
            // resetTcs is null until this runs, so RpcInvokeAsync depends on the constructor
            // having started a reset.
            InvokeResetChannel();
        }
        private IServiceCommunication ServiceCommunication => m_serviceCommunication;
        private IServiceLauncher ServiceLauncher => m_serviceLauncher;
        public async Task<LaunchHydraResult> LaunchHydra(int clientId)
        {
            return await RpcInvokeAsync(x => x.LaunchHydra(clientId)).ConfigureAwait(false);
        }
        public async Task<int> LaunchUpdater(bool waitForExit, string[] thumbprints)
        {
            return await RpcInvokeAsync(x => x.LaunchUpdater(waitForExit, thumbprints)).ConfigureAwait(false);
        }
        public void Dispose()
        {
            ServiceCommunication.Drop -= HandleDrop;
            ServiceCommunication.Establish -= HandleEstablish;

            // A false result from Stop is only logged, and disposal carries on to the timer.
            if (!ServiceLauncher.Stop())
            {
                LOG.Error(CultureInfo.InvariantCulture, 4494, 2094);
            }
            resetTimer.Dispose();
        }
        private void Throw(Exception e)
        {
            throw e;
        }
        private async Task<TResult> RpcInvokeAsync<TResult>(Func<IManagementChannel, Task<TResult>> func)
        {
            // Continuations then run off the caller's synchronization context, so the awaits below
            // never return to it.
            await ContextEx.DetachFromSynchronizationContext();

            try
            {
                try
                {
                    var channel = await resetTcs.Task;
                    return await func(channel);
                }
                catch (Exception x) when (x is ObjectDisposedException ||
                                          x is TimeoutException && !System.Diagnostics.Debugger.IsAttached ||
                                          x is FaultException<GenericFault> || x is FaultException || x is CommunicationException ||
                                          x is ServiceManagementException)
                {
                    LOG.Error(x, CultureInfo.InvariantCulture, 6688, 6818);
                    Throw(x);
                }
            }
            finally
            {
                await Task.Yield();
            }
            // Throw always throws, so this is reached only to satisfy the method's return type.
            return default(TResult);
        }
        private void InvokeResetChannel()
        {
            // A fresh source is installed before the attempt starts unless the previous one is still
            // pending, so later callers wait for this attempt. Callers already awaiting the previous
            // source keep its outcome.
            if (resetTcs == null || resetTcs.Task.IsCompleted)
            {
                resetTcs = new TaskCompletionSource<IManagementChannel>();
            }
            Task.Run(ResetChannel);
        }
        private async Task ResetChannel()
        {
            try
            {
                var launchResult = await ServiceLauncher.Launch().ConfigureAwait(false);
                if (!launchResult)
                {
                    LOG.Error(CultureInfo.InvariantCulture, 6850, 6922);
                    throw new ServiceManagementException(6960);
                }

                var channel = ServiceCommunication.GetChannel();
                // TrySetResult is used because the source may already hold an outcome.
                resetTcs.TrySetResult(channel);
            }
            catch (Exception x)
            {
                LOG.Error(x, CultureInfo.InvariantCulture, 7022, 6922);
                resetTcs.SafeSetException(x);
            }

            // The timer is rearmed to a ten-second delay and period even after a successful
            // launch. Retries continue until the Establish event stops them.
            if (!ServiceCommunication.IsEstablished)
            {
                resetTimer.Change(RESET_DELAY, RESET_DELAY);
            }
        }
        private void HandleResetTimerTick(object state)
        {
            LOG.Trace(4562);
            InvokeResetChannel();
        }
        private void HandleDrop(object sender, EventArgs e)
        {
            LOG.Trace(4606);
            // A zero due time starts a reset immediately, then repeats every ten seconds.
            resetTimer.Change(TimeSpan.Zero, RESET_DELAY);
        }
        private void HandleEstablish(object sender, EventArgs e)
        {
            LOG.Trace(4630);
            // Infinite due time and period stop further resets.
            resetTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }
    }
}
