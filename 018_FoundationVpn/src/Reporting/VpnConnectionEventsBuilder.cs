/*
 * Gathers the facts of one VPN connection attempt through setter calls and turns them into start
 * and end telemetry events, plain and detailed. Setters write shared values into a private
 * template event, and every Create method copies them onto a new event through
 * ApplyConnectionEventProperties, so each event shows the values set before it was built. A
 * stopwatch times construction to CreateConnectionStartEvent, then restarts so end events measure
 * from that point on. The detailed start event reuses the duration recorded by
 * CreateConnectionStartEvent and turns a connection log into per-server detail records. Start and
 * end errors are kept apart, and for each only the first error reported is kept.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Foundation.Common.Networking;
using Foundation.Common.Serialization;
using Foundation.ServiceDiscovery;
using Foundation.Vpn.Reporting.Events;
using NLog;
using Newtonsoft.Json.Linq;

namespace Foundation.Vpn.Reporting
{
    /// <summary>
    /// Used to build a VPN related event
    /// </summary>
    public sealed class VpnConnectionEventsBuilder
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Detailed start events get the per-operation duration notes only when the start duration
        /// is strictly greater than this limit, e.g. 10.5 s qualifies and exactly 10 s does not.
        /// </summary>
        private static readonly TimeSpan TIME_THRESHOLD = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Template holding the shared values; it is never returned itself, and
        /// ApplyConnectionEventProperties copies its fields onto each new event.
        /// </summary>
        private readonly IConnectionEvent _connectionEvent;

        /// <summary>
        /// Started in the constructor and restarted by CreateConnectionStartEvent, so it measures
        /// setup time first and then connected time.
        /// </summary>
        private ValueStopwatch _stopwatch;
        /// <summary>
        /// Duration recorded by CreateConnectionStartEvent and reused by
        /// CreateConnectionStartDetailedEvent; it stays TimeSpan.Zero if the plain start event was
        /// never built.
        /// </summary>
        private TimeSpan _startEventTotalDuration;
        private string _startErrorCode;
        private int? _startErrorCategory;
        private string _endErrorCode;
        private int? _endErrorCategory;

        private IReadOnlyCollection<NetworkAdapter> _supportedNetworkAdapters;
        private NetworkAdapter _networkAdapter;
        private VpnOptions _vpnOptions;
        private string _startReason;
        private string _startReasonDetail;
        private string _endReason;
        private string _endReasonDetail;
        private IReadOnlyCollection<(string Operation, TimeSpan Duration)> _durations;

        public VpnConnectionEventsBuilder()
        {
            _connectionEvent = DataContract.Create<IConnectionEvent>();
            _stopwatch = ValueStopwatch.StartNew();
            _startErrorCode = _endErrorCode = default;
            _startErrorCategory = _endErrorCategory = default;
            // Defaults to false until SetServiceDiscoveryContent supplies the real flag.
            _connectionEvent.UnifiedSD = false;
        }

        public void SetProtocol(String protocol)
        {
            Check.NotEmpty(protocol, nameof(protocol));

            // Lowercased with the invariant culture so that, for example, "UDP" and "udp" give the
            // same value, "udp".
            _connectionEvent.Protocol = protocol.ToLowerInvariant();
        }

        public void SetOptions(VpnOptions options)
        {
            Check.NotNull(options, nameof(options));

            // Stored for ApplyClientConnectionConfiguration, which reads it without a null check,
            // so this must be called before either start event is created.
            _vpnOptions = options;
            _connectionEvent.RequestedVirtualLocation = options.VirtualLocation.Code;
        }

        public void SetProperties(VpnConnectionProperties properties)
        {
            Check.NotNull(properties, nameof(properties));

            _connectionEvent.ConnectionAttemptId = properties.ConnectionAttemptId;
            _connectionEvent.ConnectionAttemptTime = properties.ConnectionAttemptTime;
            // Backend mode and routes source are stored as formatted enum text rather than as enum
            // values.
            SetBackendMode(properties.BackendMode);
            SetRoutesSource(properties.RoutesSource);
        }

        /// <summary>
        /// Alternative to SetProperties: stamps the current UTC time and the Partner backend mode
        /// but leaves RoutesSource untouched; whichever of the two runs last decides the attempt id
        /// and time.
        /// </summary>
        public void SetAttemptInfo(Guid attemptId)
        {
            _connectionEvent.ConnectionAttemptId = attemptId;
            _connectionEvent.ConnectionAttemptTime = DateTimeOffset.UtcNow;
            SetBackendMode(VpnBackendMode.Partner);
        }

        public void SetSupportedNetworkAdapters(IReadOnlyCollection<NetworkAdapter> networkAdapters)
        {
            Check.NotNull(networkAdapters, nameof(networkAdapters));

            _supportedNetworkAdapters = networkAdapters;
        }

        public void SetNetworkAdapter(NetworkAdapter networkAdapter)
        {
            Check.NotNull(networkAdapter, nameof(networkAdapter));

            _networkAdapter = networkAdapter;
        }

        /// <summary>
        /// The attempt carries the discovery content already gathered in one bag, and whether it
        /// came from the unified service discovery.
        /// </summary>
        public void SetServiceDiscoveryContent(DynamicBag serviceDiscoveryContent, bool unifiedSd)
        {
            Check.NotNull(serviceDiscoveryContent, nameof(serviceDiscoveryContent));

            _connectionEvent.ServiceDiscoveryContent = serviceDiscoveryContent;
            _connectionEvent.UnifiedSD = unifiedSd;
        }

        public void SetVersion(string version)
        {
            // Only the first non-null version is kept; later calls do not overwrite it.
            _connectionEvent.TunnelVersion ??= version;
        }

        private void SetBackendMode(VpnBackendMode vpnBackendMode)
            => _connectionEvent.BackendMode = EnumFormatter<VpnBackendMode>.ToString(vpnBackendMode);

        private void SetRoutesSource(VpnRoutesSource routesSource)
            => _connectionEvent.RoutesSource = EnumFormatter<VpnRoutesSource>.ToString(routesSource);

        public void SetServerEndPoint(IPEndPoint serverEndPoint)
        {
            if (serverEndPoint == null)
            {
                throw new ArgumentNullException(nameof(serverEndPoint));
            }

            _connectionEvent.ServerIP = serverEndPoint.Address;
            _connectionEvent.ServerPort = serverEndPoint.Port;
        }

        public void SetServerName(string serverName)
        {
            _connectionEvent.ServerName = serverName;
        }

        public IConnectionStart CreateConnectionStartEvent()
        {
            // The time since construction becomes the start duration, is saved for the detailed
            // start event, and the stopwatch restarts so end events measure from here.
            var currentDuration = _stopwatch.Elapsed;
            _startEventTotalDuration = currentDuration;
            _stopwatch = ValueStopwatch.StartNew();
            var connectionStartEvent = DataContract.Create<IConnectionStart>();
            // A missing category is reported as 0, which the detailed events treat as "no error".
            connectionStartEvent.ErrorCategory = _startErrorCategory ?? 0;
            connectionStartEvent.ErrorCode = _startErrorCode;
            connectionStartEvent.Reason = _startReason;
            connectionStartEvent.ReasonDetail = _startReasonDetail;
            ApplyConnectionEventProperties(connectionStartEvent);
            connectionStartEvent.Duration = currentDuration;
            // Needs SetOptions to have been called; the adapter block is filled only when
            // SetNetworkAdapter supplied one.
            ApplyClientConnectionConfiguration(connectionStartEvent.ClientConnectionConfiguration);
            return connectionStartEvent;
        }

        /// <summary>
        /// Call after CreateConnectionStartEvent, since it reports _startEventTotalDuration instead
        /// of reading the stopwatch.
        /// </summary>
        public IConnectionStartDetailed CreateConnectionStartDetailedEvent(IEnumerable<VpnConnectionLogEntry> log)
        {
            Check.NotNull(log, nameof(log));

            var connectionStartDetailedEvent = DataContract.Create<IConnectionStartDetailed>();
            connectionStartDetailedEvent.ErrorCategory = _startErrorCategory ?? 0;
            connectionStartDetailedEvent.ErrorCode = _startErrorCode;
            connectionStartDetailedEvent.Reason = _startReason;
            connectionStartDetailedEvent.ReasonDetail = _startReasonDetail;
            // The list of supported adapters is attached only to failed starts, i.e. when a
            // non-zero error category was set.
            if (connectionStartDetailedEvent.ErrorCategory != 0)
            {
                ApplySupportedNetworkAdapters(connectionStartDetailedEvent.Notes);
            }
            ApplyConnectionEventProperties(connectionStartDetailedEvent);
            var currentDuration = _startEventTotalDuration;
            connectionStartDetailedEvent.Duration = currentDuration;
            if (connectionStartDetailedEvent.Duration > TIME_THRESHOLD)
            {
                ApplyDurations(connectionStartDetailedEvent.Notes);
            }
            // Splits the log into per-server detail records; see the overloads below.
            ApplyDetailedDurations(currentDuration, connectionStartDetailedEvent.Details, log);
            ApplyClientConnectionConfiguration(connectionStartDetailedEvent.ClientConnectionConfiguration);
            return connectionStartDetailedEvent;
        }

        public IConnectionEnd CreateConnectionEndEvent(VpnConnectionCounters counters)
        {
            // Measured from the last CreateConnectionStartEvent call, or from construction if no
            // start event was built; the stopwatch is not restarted, so repeated calls give
            // growing durations.
            var currentDuration = _stopwatch.Elapsed;
            var connectionEndEvent = DataContract.Create<IConnectionEnd>();
            connectionEndEvent.ErrorCategory = _endErrorCategory ?? 0;
            connectionEndEvent.ErrorCode = _endErrorCode;
            connectionEndEvent.Reason = _endReason;
            connectionEndEvent.ReasonDetail = _endReasonDetail;
            ApplyConnectionEventProperties(connectionEndEvent);
            connectionEndEvent.Duration = currentDuration;
            // Null when the counters equal VpnConnectionCounters.Zero, so an attempt without
            // traffic reports no traffic block.
            connectionEndEvent.Traffic = CreateConnectionTraffic(counters);
            return connectionEndEvent;
        }

        public IConnectionEndDetailed CreateConnectionEndDetailedEvent(VpnConnectionCounters counters)
        {
            var currentDuration = _stopwatch.Elapsed;
            var connectionEndDetailedEvent = DataContract.Create<IConnectionEndDetailed>();
            connectionEndDetailedEvent.ErrorCategory = _endErrorCategory ?? 0;
            connectionEndDetailedEvent.ErrorCode = _endErrorCode;
            connectionEndDetailedEvent.Reason = _endReason;
            connectionEndDetailedEvent.ReasonDetail = _endReasonDetail;
            if (connectionEndDetailedEvent.ErrorCategory != 0)
            {
                ApplySupportedNetworkAdapters(connectionEndDetailedEvent.Notes);
            }
            ApplyConnectionEventProperties(connectionEndDetailedEvent);
            connectionEndDetailedEvent.Duration = currentDuration;
            connectionEndDetailedEvent.Traffic = CreateConnectionTraffic(counters);
            return connectionEndDetailedEvent;
        }

        public void SetDurations(IEnumerable<(string Operation, TimeSpan Duration)> durations)
        {
            // A null sequence clears the stored durations, and ApplyDurations then adds no notes.
            _durations = durations?.ToReadOnlyCollection();
        }

        public void SetConnectError(int category, string error)
        {
            Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(VpnConnectionEventsBuilder)}.{nameof(SetConnectError)}(category:{category}, error:\"{error}\")");
            // First error wins: once a category is set, which the first call always does, or a
            // non-empty code is present, later calls are ignored, e.g. (3,"x") then (5,"y") keeps
            // 3 and "x".
            if (_startErrorCategory.HasValue || !String.IsNullOrEmpty(_startErrorCode))
            {
                return;
            }

            _startErrorCategory = category;
            _startErrorCode = error;
        }

        public void SetDisconnectError(int category, string error)
        {
            Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(VpnConnectionEventsBuilder)}.{nameof(SetDisconnectError)}(category:{category}, error:\"{error}\")");
            // Same first-error-wins rule as SetConnectError, applied to the end error fields.
            if (_endErrorCategory.HasValue || !String.IsNullOrEmpty(_endErrorCode))
            {
                return;
            }

            _endErrorCategory = category;
            _endErrorCode = error;
        }

        public void SetStartReason(string reason)
        {
            Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(VpnConnectionEventsBuilder)}.{nameof(SetStartReason)}(reason:\"{reason}\")");
            _startReason = reason;
        }

        public void SetStartReasonDetail(string reasonDetail)
        {
            Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(VpnConnectionEventsBuilder)}.{nameof(SetStartReasonDetail)}(reasonDetail:\"{reasonDetail}\")");
            _startReasonDetail = reasonDetail;
        }

        public void SetEndReason(string reason)
        {
            Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(VpnConnectionEventsBuilder)}.{nameof(SetEndReason)}(reason:\"{reason}\")");
            _endReason = reason;
        }

        public void SetEndReasonDetail(string reasonDetail)
        {
            Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(VpnConnectionEventsBuilder)}.{nameof(SetEndReasonDetail)}(reasonDetail:\"{reasonDetail}\")");
            _endReasonDetail = reasonDetail;
        }

        public void SetSessionId(Guid sessionId)
        {
            // Guid.Empty clears the session id to null instead of formatting an all-zero value.
            if (sessionId != Guid.Empty)
            {
                _connectionEvent.SessionId = String.Format(SessionIdFormatProvider.Instance, "{0:S}", sessionId);
            }
            else
            {
                _connectionEvent.SessionId = null;
            }
        }

        private static IConnectionTraffic CreateConnectionTraffic(VpnConnectionCounters counters)
        {
            // Compared with the Equals override of the counters, so any counters equal to Zero
            // count as no traffic.
            if (Equals(counters, VpnConnectionCounters.Zero))
            {
                return null;
            }

            var traffic = DataContract.Create<IConnectionTraffic>();
            traffic.BytesIn = counters.ReceivedBytes;
            traffic.BytesOut = counters.TransmittedBytes;
            return traffic;
        }

        /// <summary>
        /// Extended log entries are grouped by server address into one detail record per address
        /// and added first; every remaining plain entry then gets a detail record of its own, in
        /// log order.
        /// </summary>
        private static void ApplyDetailedDurations(TimeSpan totalDuration, IContractCollection<IConnectionDetails> detailsCollection, IEnumerable<VpnConnectionLogEntry> entries)
        {
            var log = entries.ToList();
            var logEx = log.OfType<VpnConnectionLogEntryEx>().ToList();
            // Removing the extended entries from the working list leaves only plain entries for
            // the loop below.
            logEx.ForEach(entry => log.Remove(entry));
            ApplyDetailedDurations(detailsCollection, logEx);
            foreach (var logEntry in log)
            {
                var details = detailsCollection.Add();
                ApplyDetailedDurations(totalDuration, details, logEntry);
            }
        }

        [SuppressMessage("Performance Security Review", "SH003:Sensitive data exposure in object.ToString().", Justification = "It's a False Positive. Server name and port.")]
        private static void ApplyDetailedDurations(IContractCollection<IConnectionDetails> detailsCollection, IEnumerable<VpnConnectionLogEntryEx> entries)
        {
            // One detail record per distinct Address; entries with the same address are merged
            // into it in their input order.
            foreach (var lookups in entries.ToLookup(entry => entry.Address))
            {
                var details = detailsCollection.Add();

                foreach (var logEntry in lookups)
                {
                    details.Duration = ApplyDurations(details.Duration, logEntry);

                    // For IP, route and SNI the first non-null value in the group wins, the port
                    // is taken from the last entry, and the error code is the largest seen, e.g.
                    // errors 0, 12, 5 give 12.
                    details.ServerIP = details.ServerIP ?? logEntry.Address;
                    details.RouteId = details.RouteId ?? logEntry.Route;
                    details.SniDomain = details.SniDomain ?? logEntry.Sni;
                    details.ServerPort = logEntry.Port;
                    details.ErrorCode = Math.Max(details.ErrorCode, logEntry.Error);
                }
            }
        }

        /// <summary>
        /// Records an entry's elapsed time under the field matching its state, creating the
        /// durations object only on the first matching state, so a group with no matching states
        /// keeps a null Duration.
        /// </summary>
        private static IConnectionDurations ApplyDurations(IConnectionDurations target, VpnConnectionLogEntryEx logEntry)
        {
            // Truncated to whole milliseconds, e.g. 1234.9 ms becomes 1234; a later entry with the
            // same state overwrites the earlier value.
            var duration = (int)logEntry.Duration.TotalMilliseconds;
            switch (logEntry.State)
            {
                case (int)VpnConnectionState.TcpHandshakeCompleted:
                    target ??= DataContract.Create<IConnectionDurations>();
                    target.TcpHandshakeCompleted = duration;
                    break;

                case (int)VpnConnectionState.TlsHandshakeStarted:
                    target ??= DataContract.Create<IConnectionDurations>();
                    target.TlsHandshakeStarted = duration;
                    break;

                case (int)VpnConnectionState.TlsHandshakeCompleted:
                    target ??= DataContract.Create<IConnectionDurations>();
                    target.TlsHandshakeCompleted = duration;
                    break;

                case (int)VpnConnectionState.TransportReady:
                    target ??= DataContract.Create<IConnectionDurations>();
                    target.TransportReady = duration;
                    break;

                case (int)VpnConnectionState.ClosedSuccessfully:
                    target ??= DataContract.Create<IConnectionDurations>();
                    target.ClosedSuccessfully = duration;
                    break;
            }

            // States not listed above leave the target as it was, which may still be null.
            return target;
        }

        private static void ApplyDetailedDurations(TimeSpan totalDuration, IConnectionDetails details, VpnConnectionLogEntry logEntry)
        {
            // The raw state number of the plain entry is reported as the protocol error.
            details.ProtocolError = logEntry.State;
            details.ServerDomain = logEntry.Host;
            details.ServerIP = logEntry.Address;
            details.ServerPort = logEntry.Port;
            // Only entries whose state is TransportReading get a duration, and for them
            // TransportReady is set to the whole start duration in milliseconds.
            if (logEntry.State != (int)VpnConnectionState.TransportReading)
            {
                return;
            }

            details.Duration ??= DataContract.Create<IConnectionDurations>();
            details.Duration.TransportReady = (int)totalDuration.TotalMilliseconds;
        }

        private void ApplyClientConnectionConfiguration(IClientConnectionConfiguration configuration)
        {
            // Domain and app lists are reported only as counts, with a null list counted as 0.
            configuration.BypassConfiguration.BypassEnabled = _vpnOptions.EnableBypassDomains;
            configuration.BypassConfiguration.BypassDomains = _vpnOptions.BypassDomains?.Count ?? 0;
            configuration.BypassConfiguration.BypassApps = _vpnOptions.BypassApps?.Count ?? 0;
            configuration.RouteConfiguration.RouteEnabled = _vpnOptions.EnableRouteDomains;
            configuration.RouteConfiguration.RouteDomains = _vpnOptions.RouteDomains?.Count ?? 0;
            configuration.RouteConfiguration.RouteApps = _vpnOptions.RouteApps?.Count ?? 0;
            configuration.PreventIpLeak = _vpnOptions.EnableIPLeakPrevention;
            configuration.KillSwitch = _vpnOptions.KillSwitch;
            configuration.LocalNetworkAccess = _vpnOptions.LocalNetworkAccess;

            if (_networkAdapter != null)
            {
                var networkAdapterInfo = DataContract.Create<INetworkAdapterInfo>();
                networkAdapterInfo.Name = _networkAdapter.Name;
                networkAdapterInfo.ServiceName = _networkAdapter.ServiceName;
                // The adapter status here is the state's ToString() text, unlike the
                // supported-adapter notes, which use its numeric value.
                networkAdapterInfo.ConnectionStatus = _networkAdapter.State.ToString();
                configuration.NetworkAdapter = networkAdapterInfo;
            }
        }

        /// <summary>
        /// Copies the shared values onto a new event; values set on the builder after an event is
        /// built do not reach that event.
        /// </summary>
        private void ApplyConnectionEventProperties(IConnectionEvent connectionEvent)
        {
            connectionEvent.ConnectionAttemptId = _connectionEvent.ConnectionAttemptId;
            connectionEvent.ConnectionAttemptTime = _connectionEvent.ConnectionAttemptTime;
            connectionEvent.TunnelVersion = _connectionEvent.TunnelVersion;
            connectionEvent.Protocol = _connectionEvent.Protocol;
            connectionEvent.ServiceDiscoveryContent = _connectionEvent.ServiceDiscoveryContent;
            connectionEvent.ServerIP = _connectionEvent.ServerIP;
            connectionEvent.ServerPort = _connectionEvent.ServerPort;
            connectionEvent.SessionId = _connectionEvent.SessionId;
            connectionEvent.RequestedVirtualLocation = _connectionEvent.RequestedVirtualLocation;
            connectionEvent.UnifiedSD = _connectionEvent.UnifiedSD;
            connectionEvent.ServiceDiscoveryInTunnel = _connectionEvent.ServiceDiscoveryInTunnel;
            connectionEvent.ServiceDiscoverySource = _connectionEvent.ServiceDiscoverySource;
            connectionEvent.BackendMode = _connectionEvent.BackendMode;
            connectionEvent.RoutesSource = _connectionEvent.RoutesSource;
            connectionEvent.ServerName = _connectionEvent.ServerName;
        }

        private void ApplySupportedNetworkAdapters(IDetailedConnectionEventNotes notes)
        {
            // A null or empty adapter list adds no notes, so SupportedNetworkAdapters keeps
            // whatever value the event was created with.
            if (_supportedNetworkAdapters == null || _supportedNetworkAdapters.IsEmpty())
            {
                return;
            }

            var supportedNetworkAdapters = notes.SupportedNetworkAdapters = DataContract.CreateCollection<INetworkAdapterInfo>();
            foreach (var supportedNetworkAdapter in _supportedNetworkAdapters)
            {
                var networkAdapter = supportedNetworkAdapter.Name;
                var networkAdapterServiceName = supportedNetworkAdapter.ServiceName;
                var networkAdapterStatus = supportedNetworkAdapter.State;

                var contract = supportedNetworkAdapters.Add();
                contract.Name = networkAdapter;
                contract.ServiceName = networkAdapterServiceName;
                // The status is written as the state's integer value in invariant culture, e.g. a
                // state of value 2 becomes "2".
                contract.ConnectionStatus = ((int)networkAdapterStatus).ToString(CultureInfo.InvariantCulture);
            }
        }

        private void ApplyDurations(IDetailedConnectionEventNotes notes)
        {
            // With no stored durations the notes are left without a Durations collection.
            if (_durations == null || _durations.IsEmpty())
            {
                return;
            }

            // A fresh collection is assigned to the notes, and the stored durations are copied
            // into it in their stored order.
            var durations = notes.Durations = DataContract.CreateCollection<IConnectionDuration>();

            foreach (var duration in _durations)
            {
                var operation = duration.Operation;
                var timeSpan = duration.Duration;
                var durationEvent = durations.Add();
                durationEvent.Operation = operation;
                durationEvent.Duration = timeSpan;
            }
        }
    }
}
