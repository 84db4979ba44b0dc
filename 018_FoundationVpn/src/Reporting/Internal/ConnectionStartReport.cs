/*
 * Collects the details of one VPN connection attempt into a VpnConnectionEventsBuilder and reports
 * how the attempt ended. The constructor seeds the builder with the start reason. The For/With
 * methods then add protocol, options, adapters, attempt info, a duration meter and a log source,
 * each returning the same instance. Established, Failed and Canceled each complete the meter,
 * record outcome fields and call TrackStart, which sends a start event at once and queues a
 * detailed event that waits for the final connection log. Established also passes the same builder
 * on to a ConnectionEndReport.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.Common.Threading;
using Foundation.Networking;
using Foundation.Common.Tracking;
using Foundation.Vpn.Common;
using UnifiedSDK.Tunnel.Model.Exceptions;


namespace Foundation.Vpn.Reporting.Internal
{
    internal sealed class ConnectionStartReport : IConnectionStartReport
    {
        /// <summary>
        /// Failure codes passed to SetConnectError: Failed chooses among them, and Canceled uses
        /// ConnectErrorAborted.
        /// </summary>
        private const int ConnectErrorGeneric = 1;
        private const int ConnectErrorVpn = 2;
        private const int ConnectErrorNoNetwork = 4;
        private const int ConnectErrorAborted = 6;
        private const int ConnectErrorAdapter = 7;
        /// <summary>
        /// Compared with the Error of a TunnelException found inside a VpnException; a match is
        /// reported as ConnectErrorAborted instead of ConnectErrorVpn.
        /// </summary>
        private const int TunnelWrongPasswordError = 8206;

        private readonly ConnectionEventsTracker _eventsTracker;
        private readonly INetworkConnectivityProvider _networkConnectivityProvider;
        private readonly ITaskQueue _taskQueue;
        private readonly IEnumerable<IProtocolConnectionStartReport> _protocolConnectionStartReports;

        private readonly VpnConnectionEventsBuilder _builder;

        /// <summary>
        /// These stay null until the matching With/For method is called; the meter and log are
        /// null-checked before use, while the attempt info is passed to the protocol reports as it
        /// is.
        /// </summary>
        private IConnectionLog? _connectionLog;
        private IVpnOperationDurationTracker? _operationMeter;
        private IVpnConnectionAttemptInfo? _connectionAttemptInfo;

        public ConnectionStartReport(ConnectionEventsTracker eventsTracker,
            INetworkConnectivityProvider networkConnectivityProvider,
            ITaskQueue taskQueue,
            Reason reason,
            IEnumerable<IProtocolConnectionStartReport> protocolConnectionStartReports)
        {
            Check.NotNull(eventsTracker, nameof(eventsTracker));
            Check.NotNull(networkConnectivityProvider, nameof(networkConnectivityProvider));
            Check.NotNull(taskQueue, nameof(taskQueue));
            Check.NotNull(reason, nameof(reason));
            Check.NotNull(protocolConnectionStartReports, nameof(protocolConnectionStartReports));
            _eventsTracker = eventsTracker;
            _networkConnectivityProvider = networkConnectivityProvider;
            _taskQueue = taskQueue;
            _protocolConnectionStartReports = protocolConnectionStartReports;

            _builder = new VpnConnectionEventsBuilder();
            // Reason deconstructs into the start reason and its detail.
            var (startReason, startReasonDetail) = reason;
            _builder.SetStartReason(startReason);
            _builder.SetStartReasonDetail(startReasonDetail);
        }

        /// <summary>
        /// With no inner exception, this returns only the outer message; otherwise it appends the
        /// innermost exception as "(Type.HResult) message", or "(Type) message" when TryGetHResult
        /// finds none. Example: an outer "Connect failed" with a base IOException of HResult 5 and
        /// message "Denied" gives "Connect failed InnerException: (IOException.5) Denied".
        /// </summary>
        private static string? GetMessageWithInnerClose(Exception exception)
        {
            if (exception.InnerException == null)
            {
                return exception.Message;
            }

            var baseException = exception.GetBaseException();
            var exceptionName = baseException.GetType().Name;

            var hasHResult = baseException.TryGetHResult(out var hResult);
            var message = baseException.Message;
            var messageStr = string.Format(CultureInfo.InvariantCulture,
                hasHResult ? "({0}.{1}) {2}" : "({0}) {2}",
                exceptionName,
                hResult,
                message);
            return string.Format(CultureInfo.InvariantCulture, "{0} InnerException: {1}", exception.Message, messageStr);
        }
        /// <summary>
        /// Each of these setters writes to the shared builder and returns this, so that calls can
        /// be chained.
        /// </summary>
        public IConnectionStartReport ForProtocol(string protocol)
        {
            _builder.SetProtocol(protocol);
            return this;
        }

        public IConnectionStartReport WithOptions(VpnOptions options)
        {
            _builder.SetOptions(options);
            return this;
        }

        public IConnectionStartReport WithSupportedAdapters(
            IReadOnlyCollection<NetworkAdapter> supportedNetworkAdapters)
        {
            _builder.SetSupportedNetworkAdapters(supportedNetworkAdapters);
            return this;
        }

        public IConnectionStartReport WithAdapter(NetworkAdapter networkAdapter)
        {
            _builder.SetNetworkAdapter(networkAdapter);
            return this;
        }

        /// <summary>
        /// The attempt info is kept for the protocol reports in Failed and Canceled, and its
        /// properties and service-discovery content are copied into the builder now.
        /// </summary>
        public IConnectionStartReport ForConnection(IVpnConnectionAttemptInfo connectionAttemptInfo)
        {
            _connectionAttemptInfo = Check.NotNull(connectionAttemptInfo, nameof(connectionAttemptInfo));
            _builder.SetProperties(connectionAttemptInfo.Properties);
            _builder.SetServiceDiscoveryContent(connectionAttemptInfo.Configuration, connectionAttemptInfo.UnifiedSd);
            return this;
        }

        public IConnectionStartReport WithOperationMeter(IVpnOperationDurationTracker meter)
        {
            Check.NotNull(meter, nameof(meter));
            _operationMeter = meter;
            return this;
        }

        public IConnectionStartReport WithConnectionLog(IConnectionLog connectionLog)
        {
            Check.NotNull(connectionLog, nameof(connectionLog));
            _connectionLog = connectionLog;
            return this;
        }


        /// <summary>
        /// Durations are null when no meter was given. Version, endpoint, server name and session
        /// id are recorded only on this path. The same builder then goes to ConnectionEndReport, so
        /// the end report starts from these fields.
        /// </summary>
        public IConnectionEndReport Established(IVpnConnectionInfo connectionInfo)
        {
            Check.NotNull(connectionInfo, nameof(connectionInfo));

            _builder.SetDurations(_operationMeter?.Complete());
            _builder.SetVersion(connectionInfo.ProtocolVersion);
            _builder.SetServerEndPoint(connectionInfo.ServerEndPoint);
            _builder.SetServerName(connectionInfo.ServerName);
            _builder.SetSessionId(connectionInfo.SessionId);
            TrackStart();

            return new ConnectionEndReport(_eventsTracker,
                _taskQueue,
                _builder);
        }

        public void Failed(Exception exception)
        {
            Check.NotNull(exception, nameof(exception));

            // The attempt info carries no protocol version; it is known only once established.
            _builder.SetDurations(_operationMeter?.Complete());
            // Each protocol-specific report may add server details from the attempt to the builder
            // before the events are sent.
            foreach (var protocolConnectionReport in _protocolConnectionStartReports)
            {
                protocolConnectionReport.AppendWithServerInfo(_builder, _connectionAttemptInfo);
            }

            // No internet takes precedence over the exception type, and the adapter exception is
            // checked before the general VpnException branch. Example: a VpnException wrapping a
            // TunnelException with the matching error while online gives 6; the same exception
            // while offline gives 4; any other exception while online gives 1.
            int connectionFailState = ConnectErrorGeneric;
            if (!_networkConnectivityProvider.IsConnectedToInternet)
            {
                connectionFailState = ConnectErrorNoNetwork;
            }
            else if (exception is VpnAdapterException)
            {
                connectionFailState = ConnectErrorAdapter;
            }
            else if (exception is VpnException)
            {
                if (exception.InnerException is TunnelException tunnelException &&
                    (int) tunnelException.Error == TunnelWrongPasswordError)
                {
                    connectionFailState = ConnectErrorAborted;
                }
                else
                {
                    connectionFailState = ConnectErrorVpn;
                }
            }

            _builder.SetConnectError(connectionFailState, GetMessageWithInnerClose(exception));
            TrackStart();
        }

        /// <summary>
        /// Cancellation is reported as ConnectErrorAborted, with the detail "UnexpectedUserCancel"
        /// or the string "0".
        /// </summary>
        public void Canceled(bool unexpected)
        {
            // The attempt info carries no protocol version; it is known only once established.
            _builder.SetDurations(_operationMeter?.Complete());
            foreach (var protocolConnectionReport in _protocolConnectionStartReports)
            {
                protocolConnectionReport.AppendWithServerInfo(_builder, _connectionAttemptInfo);
            }

            _builder.SetConnectError(ConnectErrorAborted,
                unexpected ? "UnexpectedUserCancel" : 0.ToString(CultureInfo.InvariantCulture));
            TrackStart();
        }

        public IConnectionStartReport ForAttempt(Guid attemptId)
        {
            _builder.SetAttemptInfo(attemptId);
            return this;
        }

        /// <summary>
        /// The start event is sent synchronously. The detailed event runs later on the shared task
        /// queue, so waiting for the log does not block the caller. That queued work reads _builder
        /// when it runs, not a copy taken here.
        /// </summary>
        private void TrackStart()
        {
            _eventsTracker.TrackConnectionStartEvent(_builder);

            _taskQueue.Enqueue(async (token) =>
            {
                var logEntries = await GetConnectionLogs(token);
                await _eventsTracker.TrackConnectionStartDetailedEvent(_builder, logEntries)
                    .ConfigureAwait(false);
            });
        }

        /// <summary>
        /// Returns an empty sequence when no log was supplied, or when waiting for it is canceled
        /// through the queue's token; any other exception from GetFinalLog escapes into the queued
        /// task.
        /// </summary>
        private async ValueTask<IEnumerable<VpnConnectionLogEntry>> GetConnectionLogs(CancellationToken token)
        {
            if (_connectionLog == null)
            {
                return Enumerable.Empty<VpnConnectionLogEntry>();
            }

            try
            {
                var connectionLogs = await _connectionLog.GetFinalLog(token)
                    .ConfigureAwait(false);

                return connectionLogs;
            }
            catch (OperationCanceledException)
            {
                return Enumerable.Empty<VpnConnectionLogEntry>();
            }
        }
    }
}
