/*
 * Creates connection reports that share one events tracker, connectivity provider and set of
 * protocol reports. They also share a single TaskQueue created and owned by the factory. Reports
 * queue their detailed events on that queue, so disposing the factory disposes the queue they
 * depend on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Threading;
using Foundation.Networking;


namespace Foundation.Vpn.Reporting.Internal
{
    internal sealed class ReportFactory : IReportFactory, IAsyncDisposable, IDisposable
    {
        private readonly ConnectionEventsTracker _connectionEventsTracker;
        private readonly INetworkConnectivityProvider _networkConnectivityProvider;
        private readonly TaskQueue _taskQueue;
        private readonly IEnumerable<IProtocolConnectionStartReport> _protocolConnectionStartReports;

        public ReportFactory(ConnectionEventsTracker connectionEventsTracker,
            INetworkConnectivityProvider networkConnectivityProvider,
            IEnumerable<IProtocolConnectionStartReport> protocolConnectionStartReports)
        {
            Check.NotNull(connectionEventsTracker, nameof(connectionEventsTracker));
            Check.NotNull(networkConnectivityProvider, nameof(networkConnectivityProvider));
            Check.NotNull(protocolConnectionStartReports, nameof(protocolConnectionStartReports));

            _connectionEventsTracker = connectionEventsTracker;
            _networkConnectivityProvider = networkConnectivityProvider;
            _protocolConnectionStartReports = protocolConnectionStartReports;
            _taskQueue = new TaskQueue();
        }

        /// <summary>
        /// The queue is first disposed asynchronously and then disposed again through the
        /// synchronous Dispose.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await _taskQueue.DisposeAsync()
                .ConfigureAwait(false);

            Dispose();
        }

        public void Dispose()
        {
            _taskQueue.Dispose();
        }

        /// <summary>
        /// Each call returns a new ConnectionReport, and every such report uses this factory's
        /// queue.
        /// </summary>
        public IConnectionReport StartReport()
        {
            return new ConnectionReport(_connectionEventsTracker,
                _networkConnectivityProvider,
                _taskQueue,
                _protocolConnectionStartReports);
        }
    }
}
