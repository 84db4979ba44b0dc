/*
 * Runs management RPC calls against a channel that is obtained by launching the service in the
 * background and kept in a task completion source. The constructor subscribes to the
 * communication's Drop and Establish events and starts the first launch attempt. Each call then
 * awaits the current source's task before invoking the channel. A drop arms a timer that
 * relaunches at once and then periodically, and an establish stops it. A launch attempt that
 * finishes while the connection is not established arms the same retry. Dispose unsubscribes,
 * stops the service and disposes the timer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Threading;
using NLog;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Sdk.Management
{
    internal sealed class ServiceManagement : IServiceManagement, IDisposable
    {
        /// <summary>
        /// Period between relaunch attempts while the connection is down, and also the first delay
        /// after a launch attempt that ends unestablished.
        /// </summary>
        private static readonly TimeSpan ResetInterval = TimeSpan.FromSeconds(10);

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Created without a due time, so it stays idle until HandleDrop or ResetChannelHolder arms
        /// it; each tick runs ResetChannelHolder.
        /// </summary>
        private readonly Timer _resetTimer;

        /// <summary>
        /// Replaced on a reset once completed; callers awaiting the old instance keep its outcome,
        /// new callers await the new one.
        /// </summary>
        private TaskCompletionSource<IManagementChannel> _channelHolder;

        public ServiceManagement(IServiceCommunication serviceCommunication, IServiceLauncher serviceLauncher)
        {
            ServiceCommunication = Check.NotNull(serviceCommunication, nameof(serviceCommunication));

            ServiceLauncher = Check.NotNull(serviceLauncher, nameof(serviceLauncher));

            _resetTimer = new Timer(HandleResetTimerTick);

            // Subscribing before the first launch lets a drop or establish raised during that
            // launch already steer the timer.
            ServiceCommunication.Drop += HandleDrop;
            ServiceCommunication.Establish += HandleEstablish;

            // Creates the first source and starts launching, so the earliest RPC call just waits
            // on that attempt.
            ResetChannelHolder();
        }

        private IServiceCommunication ServiceCommunication { get; }

        private IServiceLauncher ServiceLauncher { get; }

        public async Task<LaunchHydraResult> LaunchHydra(int clientId)
        {
            // Waits for a launched channel, and rethrows the filtered communication failures after
            // logging them.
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

            // A false result from Stop is only logged, so disposal still goes on to release the
            // timer.
            if (!ServiceLauncher.Stop())
            {
                Logger.Error(CultureInfo.InvariantCulture, "{0}: Failed to stop the service.", nameof(Dispose));
            }

            _resetTimer.Dispose();
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void HandleFatalRpcException(Exception e)
        {
            throw e;
        }

        private async Task<TResult> RpcInvokeAsync<TResult>(Func<IManagementChannel, Task<TResult>> func)
        {
            // Instantly detach from current SynchronizationContext to be able to move to another thread as
            // most likely means that the SynchronizationContext only exists on the main UI thread. And we actually
            // want to make the call on the other thread.
            // Omit calling ConfigureAwait then as it would result in detaching again and getting into main thread.
            await ContextEx.DetachFromSynchronizationContext();

            try
            {
                try
                {
                    // A failed launch surfaces here as the source's exception, for example
                    // ServiceManagementException, which the filter below catches.
                    var channel = await _channelHolder.Task;

                    return await func(channel);
                }
                catch (Exception e) when
                    (e is ObjectDisposedException ||
                     (e is TimeoutException && !System.Diagnostics.Debugger.IsAttached) ||
                     e is FaultException<GenericFault> ||
                     e is FaultException ||
                     e is CommunicationException ||
                     e is ServiceManagementException)
                {
                    // A TimeoutException reaches this log only when no debugger is attached;
                    // exception types outside the filter propagate without this entry.
                    Logger.Error(
                        e, CultureInfo.InvariantCulture, "{0}: Exception occured while trying to invoke a service method.",
                        nameof(RpcInvokeAsync));

                    // Rethrows the caught exception, so the caller still sees the original failure
                    // after it is logged.
                    HandleFatalRpcException(e);
                }
            }
            finally
            {
                // Runs on both success and failure, resuming asynchronously before the result or
                // exception reaches the caller.
                await Task.Yield();
            }

            return default(TResult);
        }

        /// <summary>
        /// Makes one launch attempt on the thread pool: it launches the service, takes the channel
        /// from the communication object and completes the source, or faults the source with the
        /// error. It then arms the retry timer if the connection is still not established.
        /// </summary>
        private void ResetChannelHolder()
        {
            // A fresh, uncompleted source makes later calls wait for this launch attempt; a source
            // still pending is kept, so its callers get this attempt's outcome.
            if (_channelHolder == null || _channelHolder.Task.IsCompleted)
            {
                _channelHolder = new TaskCompletionSource<IManagementChannel>();
            }

            Task.Run(async () =>
            {
                try
                {
                    if (!await ServiceLauncher.Launch().ConfigureAwait(false))
                    {
                        Logger.Error(
                            CultureInfo.InvariantCulture, "{0}: Failed to launch the service.",
                            "InitChannelHolder");

                        // The catch below turns this into a faulted source, so waiting RPC calls
                        // fail with it instead of hanging.
                        throw new ServiceManagementException("Failed to launch the service.");
                    }

                    var channel = ServiceCommunication.GetChannel();

                    // TrySet rather than Set, so a source already completed by an overlapping
                    // attempt is left as it is instead of throwing.
                    _channelHolder.TrySetResult(channel);
                }
                catch (Exception e)
                {
                    Logger.Error(e, CultureInfo.InvariantCulture,
                        "{0}: Failed to create a management channel instance.", "InitChannelHolder");

                    _channelHolder.TrySetException(e);
                }

                // Checked after success and failure alike; while still unestablished, the timer
                // retries 10 s after this point and every 10 s after that until HandleEstablish
                // stops it.
                if (!ServiceCommunication.IsEstablished)
                {
                    _resetTimer.Change(ResetInterval, ResetInterval);
                }
            });
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private void HandleResetTimerTick(object state)
        {
            Logger.Trace("HandleResetTimerTick");

            ResetChannelHolder();
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private void HandleDrop(object sender, EventArgs e)
        {
            Logger.Trace("HandleDrop");

            // A zero due time triggers a relaunch right away, then every ResetInterval until an
            // establish arrives.
            _resetTimer.Change(TimeSpan.Zero, ResetInterval);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private void HandleEstablish(object sender, EventArgs e)
        {
            Logger.Trace("HandleEstablish");

            // Disarms the timer so no further relaunches run while the connection holds.
            _resetTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }
    }
}
