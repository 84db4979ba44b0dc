/*
 * Runs one VPN connection through its lifecycle: start, restart, stop, break and dispose. Each
 * operation goes through one shared task queue. The public methods first store the protocol,
 * options and reason in fields, then enqueue a private counterpart. Those counterparts share
 * _activeConnection and _endReport: a start fills both, a stop or a broken event completes the end
 * report, and a queued disposal clears the connection. StartAsync must run before RestartAsync. An
 * automatic start first checks for another connected VPN product: it disables that product's
 * adapter with netsh when the adapter name begins with this product's display name plus " VPN",
 * and otherwise the start fails.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Foundation.Common.Networking;
using Foundation.Common.Threading;
using Foundation.Sdk;
using Foundation.Vpn.Sdk;
using Foundation.Common.Tracking;
using Foundation.Vpn.Diagnostics;
using Foundation.Vpn.Common;
using Foundation.Vpn.Reporting;
using Foundation.Vpn.Reporting.Events;
using NLog;

namespace Foundation.Vpn.Internal
{
    internal sealed class VpnSession : IAsyncDisposable, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IConnectedVpnDetectionService _anotherVpnDetectionService;
        private readonly IProductInstance _productInstance;
        private readonly IMetaEventTracker _eventTracker;
        private readonly ITaskQueue _taskQueue;
        /// <summary>
        /// Handle from OwnLifetime that ends the queue's lifetime; DisposeAsync and Dispose both
        /// use it.
        /// </summary>
        private readonly IAsyncDisposable _taskQueueAsyncDisposable;
        private readonly IConnectionReport _report;

        /// <summary>
        /// Set only by PrepareAndStartConnectionAsync and cleared only by DisposeActiveConnection,
        /// so a non-null value means a connection has not yet been disposed.
        /// </summary>
        private IVpnConnection _activeConnection;
        private VpnOptions _activeOptions;
        private Reason _activeReason;
        private IVpnProtocol _protocol;
        /// <summary>
        /// Produced when a start is established and later completed by InternalStopAsync or
        /// ActiveConnectionBroken; it is not reset between connections.
        /// </summary>
        private IConnectionEndReport _endReport;

        public VpnSession(
            IReportFactory reportFactory,
            IConnectedVpnDetectionService anotherVpnDetectionService,
            IProductInstance productInstance,
            IMetaEventTracker eventTracker)
        {
            Check.NotNull(reportFactory, nameof(reportFactory));
            Check.NotNull(anotherVpnDetectionService, nameof(anotherVpnDetectionService));
            Check.NotNull(productInstance, nameof(productInstance));
            Check.NotNull(eventTracker, nameof(eventTracker));

            _anotherVpnDetectionService = anotherVpnDetectionService;
            _taskQueue = new TaskQueue()
                .OwnLifetime(out _taskQueueAsyncDisposable)
                .WithLogging(nameof(VpnSession));
            // The report is started once per session and released in Dispose, so every start of
            // this session is recorded under it.
            _report = reportFactory.StartReport();
            _productInstance = productInstance;
            _eventTracker = eventTracker;
        }

        /// <summary>
        /// Raised after the broken connection has been reported and its disposal queued, carrying
        /// the info of the connection that broke.
        /// </summary>
        public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> ConnectionBroken;

        public async Task<IVpnConnection> StartAsync(
            IVpnProtocol protocol,
            VpnOptionsBuilder optionsBuilder,
            Reason reason,
            CancellationToken cancellationToken)
        {
            Check.NotNull(protocol, nameof(protocol));
            Check.NotNull(optionsBuilder, nameof(optionsBuilder));
            Check.NotNull(reason, nameof(reason));

            // These fields are written before the work is queued, and RestartAsync reads them
            // later to rebuild a connection.
            _protocol = protocol;
            _activeOptions = optionsBuilder.Build();
            _activeReason = reason;

            return await _taskQueue
                .WithOperationName(nameof(StartAsync))
                .Enqueue(c => InternalStartAsync(_activeOptions, _activeReason, c), cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task<IVpnConnection> RestartAsync(VpnLocation virtualLocation, Reason reason, CancellationToken cancellationToken)
        {
            // A RestartAsync without a prior StartAsync fails here, as does a null reason.
            if (_protocol == null || _activeOptions == null || reason == null)
                throw new InvalidOperationException();

            _activeReason = Check.NotNull(reason, nameof(reason));
            // Cloning first leaves the options object used by the earlier start, and its report,
            // with the old virtual location.
            _activeOptions = _activeOptions.Clone();
            _activeOptions.VirtualLocation = virtualLocation;
            return await _taskQueue
                .WithOperationName(nameof(RestartAsync))
                .Enqueue(c => InternalRestartAsync(_activeOptions, _activeReason, c), cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task<IVpnConnection> StopAsync(Reason reason)
        {
            Check.NotNull(reason, nameof(reason));

            // Stopping takes no caller token, so once queued it cannot be cancelled.
            var connection = await _taskQueue
                .WithOperationName(nameof(StopAsync))
                .Enqueue(c => InternalStopAsync(reason), CancellationToken.None)
                .ConfigureAwait(false);

            // Disposal is queued behind the stop but not awaited, so the caller gets back a
            // disconnected connection that may not yet be disposed.
            _ = _taskQueue
                .WithOperationName(nameof(DisposeActiveConnection))
                .Enqueue(DisposeActiveConnection, CancellationToken.None);

            return connection;
        }

        public async ValueTask DisposeAsync()
        {
            // Disposal goes through the queue before the queue itself is released; the later
            // Dispose call then releases the report.
            await _taskQueue.Enqueue(DisposeActiveConnection, CancellationToken.None).ConfigureAwait(false);
            await _taskQueueAsyncDisposable.DisposeAsync().ConfigureAwait(false);

            Dispose();
        }

        public void Dispose()
        {
            // The synchronous path disposes any remaining connection directly, without the queue.
            _activeConnection?.Dispose();

            Disposable.TryDispose(_taskQueueAsyncDisposable);
            _report.Dispose();
        }

        private async Task<IVpnConnection> InternalStartAsync(
            VpnOptions options,
            Reason reason,
            CancellationToken cancellationToken)
        {
            Logger.Trace(nameof(InternalStartAsync));

            // Only one connection may exist at a time; InternalRestartAsync disposes the old one
            // before calling here.
            if (_activeConnection != null)
                throw new InvalidOperationException($"{nameof(_activeConnection)} has already been enabled.");

            // The tracker is both the report's operation meter and the object
            // PrepareAndStartConnectionAsync uses to mark its prepare and establish phases.
            var durationTracker = new VpnOperationDurationTracker();
            var connectionStartReport = _report
                .BeginConnectionStartReport(reason)
                .ForProtocol(_protocol.ConnectionProtocolName)
                .WithOptions(options)
                .WithOperationMeter(durationTracker);

            try
            {
                return await PrepareAndStartConnectionAsync(options, reason, durationTracker, connectionStartReport, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // A connection may already be set when cancellation hits, so it is disposed here;
                // other failures leave _activeConnection as it is.
                await DisposeActiveConnection(CancellationToken.None).ConfigureAwait(false);
                connectionStartReport.ForProtocol(_protocol.ConnectionProtocolName);
                // Passes true when the cancellation did not come from this token, for example when
                // the protocol throws OperationCanceledException on its own; the
                // ThrowIfCancellationRequested checks below pass false.
                connectionStartReport.Canceled(!cancellationToken.IsCancellationRequested);
                throw;
            }
            catch (Exception e)
            {
                Logger.Error(e, nameof(InternalStartAsync));
                connectionStartReport.ForProtocol(_protocol.ConnectionProtocolName);
                connectionStartReport.Failed(e);
                throw;
            }
        }

        private async Task<IVpnConnection> PrepareAndStartConnectionAsync(
            VpnOptions options,
            Reason reason,
            VpnOperationDurationTracker operationDurationTracker,
            IConnectionStartReport connectionStartReport,
            CancellationToken cancellationToken)
        {
            // Only automatic reasons check for other VPN products; a failure there throws before
            // any attempt is created.
            if (reason.IsAutomatic())
                DisableAdapterForAnotherVpnProduct();

            if (_protocol == null)
                throw new InvalidOperationException("VPN Protocol has not bee resolved.");

            operationDurationTracker.TrackOperationStart(KnownPerformanceCounters.PrepareVpnConnection);
            // The same attempt id goes into the report and into the protocol's attempt, which ties
            // the two together.
            var attemptId = Guid.NewGuid();
            connectionStartReport.ForAttempt(attemptId);

            var connectionAttemptInfo = await _protocol.CreateConnectionAttemptAsync(attemptId, options, reason)
                .ConfigureAwait(false);

            // The adapters are copied once, so the report gets a fixed collection.
            var attemptedAdapters = connectionAttemptInfo.NetworkAdapters.ToArray();
            connectionStartReport
                .WithSupportedAdapters(attemptedAdapters.ToReadOnlyCollection());

            var connectionLog = new VpnConnectionLog();
            connectionStartReport
                .ForProtocol(_protocol.ConnectionProtocolName)
                .ForConnection(connectionAttemptInfo)
                .WithConnectionLog(connectionLog);

            // Checked before connecting, so a cancellation at this point leaves nothing to
            // dispose.
            cancellationToken.ThrowIfCancellationRequested();

            _activeConnection = await _protocol
                .ConnectAsync(connectionAttemptInfo, connectionLog, operationDurationTracker, cancellationToken)
                .ConfigureAwait(false);

            // The connection is already stored here, so a cancellation now is disposed by the
            // catch in InternalStartAsync.
            cancellationToken.ThrowIfCancellationRequested();

            // The subscription is made only after the cancellation check; DisposeActiveConnection
            // removes it again.
            _activeConnection.Broken += ActiveConnectionBroken;

            // Report final network adapter.
            operationDurationTracker.TrackOperationStart(KnownPerformanceCounters.EstablishVpnConnection);
            var activeAdapter = await NetworkAdapterManager.GetNetworkAdapter(_activeConnection.Info.VirtualNetworkAdapterId)
                .ConfigureAwait(false);
            // When the adapter lookup returns null, the report simply has no active adapter.
            if (activeAdapter != null)
                connectionStartReport.WithAdapter(activeAdapter);

            cancellationToken.ThrowIfCancellationRequested();

            // The end report is kept so that a later stop or break can complete it.
            _endReport = connectionStartReport.Established(_activeConnection.Info);

            return _activeConnection;
        }

        private async Task<IVpnConnection> InternalStopAsync(Reason reason)
        {
            Logger.Trace(nameof(InternalStopAsync));

            if (_activeConnection == null)
                throw new InvalidOperationException("No active connection.");

            try
            {
                await _activeConnection.DisconnectAsync(reason).ConfigureAwait(false);

                // If no start was ever established, _endReport is null and the end is not
                // reported.
                _endReport?
                    .WithReason(reason)
                    .Ended(_activeConnection.Info.GetStatistics());

                // The connection is returned still undisposed; StopAsync and InternalRestartAsync
                // dispose it afterwards.
                return _activeConnection;
            }
            catch (Exception e)
            {
                Logger.Error(e, nameof(InternalStopAsync));
                throw;
            }
        }

        private async Task<IVpnConnection> InternalRestartAsync(VpnOptions options, Reason reason, CancellationToken cancellationToken)
        {
            Logger.Trace(nameof(InternalRestartAsync));

            // With no current connection, a restart is simply a start. Otherwise the stop and
            // disposal happen inside the same queued item, before the new start.
            if (_activeConnection != null)
            {
                await InternalStopAsync(reason).ConfigureAwait(false);
                await DisposeActiveConnection(CancellationToken.None).ConfigureAwait(false);
            }

            return await InternalStartAsync(options, reason, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reports the break with an error reason, queues disposal without awaiting it, and then
        /// notifies subscribers.
        /// </summary>
        private void ActiveConnectionBroken(object sender, ConnectionBrokenEventArgs e)
        {
            Logger.Trace("{0}: {1}", nameof(ActiveConnectionBroken), e.Message);

            var connection = (IVpnConnection)sender;
            _endReport?.WithReason(VpnConnectionReason.Error).Broken(connection.Info.GetStatistics(), e.IsInternalError, e.Message);

            _ = _taskQueue.WithOperationName(nameof(ActiveConnectionBroken)).Enqueue(DisposeActiveConnection, CancellationToken.None);

            ConnectionBroken?.Invoke(this, new ValueEventArgs<IVpnConnectionInfo>(connection.Info));
        }

        /// <summary>
        /// The token is not used; the parameter lets this method be passed directly to the queue.
        /// </summary>
        private async Task DisposeActiveConnection(CancellationToken token)
        {
            Logger.Trace(nameof(DisposeActiveConnection));

            try
            {
                if (_activeConnection != null)
                {
                    _activeConnection.Broken -= ActiveConnectionBroken;
                    await _activeConnection.DisposeAsync().ConfigureAwait(false);
                    // The field is cleared only after DisposeAsync succeeds; if disposal throws,
                    // the handler is already removed but the field stays set.
                    _activeConnection = null;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "{0} is failed", nameof(DisposeActiveConnection));
                throw;
            }
        }

        private void DisableAdapterForAnotherVpnProduct()
        {
            // Only the first detected product is considered.
            var connectedAnotherProductAdapter = _anotherVpnDetectionService.EnumerateConnectedVpnProducts().FirstOrDefault();
            if (connectedAnotherProductAdapter == null)
                return;

            // Each detection is tracked as a UI view event with placement SIMPLE_LOGIN.
            TrackAutomaticConnectionStart("SIMPLE_LOGIN", $"{connectedAnotherProductAdapter.Name} detected");
            // The match is a case-insensitive prefix test. For example, with display name "Foo",
            // an adapter named "foo vpn 2" matches, but "Bar VPN" does not.
            if
            (
                connectedAnotherProductAdapter.Name.StartsWith
                (
                    _productInstance.DisplayName + " VPN",
                    StringComparison.CurrentCultureIgnoreCase
                )
            )
            {
                TrackAutomaticConnectionStart("SIMPLE_LOGIN", $"{connectedAnotherProductAdapter.Name} disabling in progress");
                // This blocks until DisableAdapter returns, which happens once netsh has been
                // launched, not when it finishes.
                Task.Run(() => DisableAdapter(connectedAnotherProductAdapter)).Wait();
            }
            else
            {
                // An adapter from a different product stops the automatic start with this
                // exception.
                throw new VpnAdapterException
                (
                    NetworkAdapterStatus.NotPresent,
                    $"Cannot to enable as another VPN product {connectedAnotherProductAdapter.Name} " +
                    $"with description {connectedAnotherProductAdapter.Description}"
                );
            }
        }

        private void DisableAdapter(NetworkInterface networkInterface)
        {
            try
            {
                Logger.Trace("{0}: disabling interface {1}", nameof(DisableAdapter), networkInterface.Name);

                // Double quotes are removed so the name cannot close the quoted netsh argument.
                // For example, My "Tun" becomes My Tun.
                var interfaceName = networkInterface.Name.Replace("\"", string.Empty);
                var startInfo = new ProcessStartInfo("netsh.exe", $@"interface set interface name=""{interfaceName}"" admin=DISABLED")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };

                // The process is only started; nothing waits for it to exit, and the using
                // statement releases only the Process object.
                using var process = new Process();
                process.StartInfo = startInfo;
                process.Start();
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the start continues even if the adapter
                // could not be disabled.
                Logger.Error(e, "{0}({1}) is failed", nameof(DisableAdapter), networkInterface.Name);
            }
        }

        private void TrackAutomaticConnectionStart(string placement, string notes)
        {
            // The event is created through DataContract and then filled in before it is tracked.
            var uiViewEvent = DataContract.Create<IUIViewEvent>();
            uiViewEvent.Placement = placement;
            uiViewEvent.Notes = notes;

            _eventTracker.Track(uiViewEvent);
        }
    }
}
