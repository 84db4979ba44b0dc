using System;
using System.Collections.Generic;
using System.Threading;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Threading;
using Foundation.Networking;

namespace Foundation.Vpn.Reporting.Internal
{
    /// <summary>
    /// Provides a default implementation of <see cref="IConnectionReport"/> that enqueues actions within the
    /// connection report context into a streamlined queue and handles everything in order, without blocking the
    /// underlined calling tread.
    /// </summary>
    internal sealed class ConnectionReport : IConnectionReport, IDisposable
    {
        private readonly ConnectionEventsTracker _eventsTracker;
        private readonly INetworkConnectivityProvider _networkConnectivityProvider;
        private readonly CancellationTokenSource _cancellationSource;
        private readonly ITaskQueue _masterTaskQueue;
        private readonly IEnumerable<IProtocolConnectionStartReport> _protocolConnectionStartReports;

        private readonly ITaskQueue _connectionTaskQueue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionReport" /> class.
        /// </summary>
        /// <param name="eventsTracker">The associated connection events tracker.</param>
        /// <param name="networkConnectivityProvider">The network connectivity provider to be used for checking the current network connection state.</param>
        /// <param name="taskQueue">The master task queue to be used by for connection task queue.</param>
        /// <param name="protocolConnectionStartReports">The protocol connection start reports used for reporting the protocol specific connection events.</param>
        public ConnectionReport(ConnectionEventsTracker eventsTracker, INetworkConnectivityProvider networkConnectivityProvider, ITaskQueue taskQueue, IEnumerable<IProtocolConnectionStartReport> protocolConnectionStartReports)
        {
            Check.NotNull(eventsTracker);
            Check.NotNull(networkConnectivityProvider);
            Check.NotNull(taskQueue);
            Check.NotNull(protocolConnectionStartReports);

            _eventsTracker = eventsTracker;
            _networkConnectivityProvider = networkConnectivityProvider;
            _masterTaskQueue = taskQueue;
            _protocolConnectionStartReports = protocolConnectionStartReports;

            // A new queue for scheduling connection tasks separately from the master queue.
            _cancellationSource = new CancellationTokenSource();
            // Connection start reports use this scoped queue, so cancelling the source drops their
            // pending work without affecting the master queue.
            _connectionTaskQueue = taskQueue.CreateCancellationScope(_cancellationSource.Token);
        }

        /// <inheritdoc />
        public IConnectionStartReport BeginConnectionStartReport(Reason reason)
        {
            Check.NotNull(reason);

            // Every start report shares the same scoped queue, so reports from successive attempts
            // are handled in order.
            return new ConnectionStartReport(_eventsTracker, _networkConnectivityProvider, _connectionTaskQueue, reason, _protocolConnectionStartReports);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Cancels the queued connection work right away.
            _cancellationSource.Cancel();
            // Disposing of the source is left to the master queue rather than done here, so tasks
            // still holding the token are not cut off by an early dispose.
            _masterTaskQueue.Enqueue(_cancellationSource.Dispose);
        }
    }
}
