/*
 * Serializes connect, restart and disconnect requests for one VPN session through a task queue and
 * tracks the resulting state. BeginSession, RestartSession and EndSession each enqueue work.
 * Queued work builds a fresh VpnSession, starts or restarts it with a protocol chosen by name, and
 * reports start, restart, end, failure and breakage through INotifyVpnSessionEvents. State is
 * guarded by a lock, and each real change raises StateChanged. EndSession during Connecting skips
 * the queue and cancels the tokens handed out by CancelAllTokensAllocator, so the pending connect
 * unwinds instead of blocking the queue.
 */
namespace Foundation.Vpn.Internal
{
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Common.Threading;
    using Foundation.Sdk;
    using Foundation.Vpn.Sdk;
    using Foundation.Common.Tracking;
    using Foundation.Vpn.Diagnostics;
    using Foundation.Vpn.Reporting;
    using Foundation.Vpn.Common;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The VPN session manager that manages VPN connection status.
    /// </summary>
    internal sealed class VpnSessionManager : IVpnSessionManager, IVpnStateInfo, IAsyncDisposable, IDisposable
    {
        private static readonly ILogger _Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Candidate protocols, looked up by exact Name in GetProtocol; exactly one must match.
        /// </summary>
        private readonly IEnumerable<IVpnProtocol> _VpnProtocols;

        private readonly IVpnConnectionConfigurator _ConnectionConfigurator;
        private readonly INotifyVpnSessionEvents _NotifyVpnSessionEvents;
        private readonly IReportFactory _ReportFactory;
        private readonly IConnectedVpnDetectionService _AnotherVpnDetectionService;
        private readonly IProductInstance _ProductInstance;
        private readonly IMetaEventTracker _EventTracker;

        /// <summary>
        /// The task queue to prevent multiple operations occuring on the VPN session send the same time.
        /// </summary>
        private readonly ITaskQueue _TaskQueue;

        /// <summary>
        /// The VPN session instance.
        /// </summary>
        private VpnSession _VpnSession;
        /// <summary>
        /// Holds the lifetime handle that OwnLifetime returns for the task queue, not the
        /// VpnSession itself.
        /// </summary>
        private readonly IAsyncDisposable _VpnSessionDisposable;

        private readonly object _StateLock;
        private VpnState _State;
        /// <summary>
        /// Issues the per-call tokens for BeginSession and RestartSession; its Cancel, called from
        /// EndSession, cancels every token still outstanding.
        /// </summary>
        private readonly CancelAllTokensAllocator _CancelAllTokensAllocator;

        private TimeSpan _SynchronizationSyncTimeoutOverride;

        /// <summary>
        /// Initializes a new instance of the <see cref="VpnSessionManager"/> class.
        /// </summary>
        public VpnSessionManager(
            IEnumerable<IVpnProtocol> vpnProtocols,
            IVpnConnectionConfigurator connectionConfigurator,
            INotifyVpnSessionEvents notifyVpnSessionEvents,
            IReportFactory reportFactory,
            IConnectedVpnDetectionService anotherVpnDetectionService,
            IProductInstance productInstance,
            IMetaEventTracker eventTracker)
        {
            // Set before the queue is built, because WithTimeout reads it; it also bounds each
            // token allocated per call.
            this._SynchronizationSyncTimeoutOverride = TimeSpan.FromMinutes(2);
            Check.NotNull(vpnProtocols, nameof(vpnProtocols));
            Check.NotNull(connectionConfigurator, nameof(connectionConfigurator));
            Check.NotNull(notifyVpnSessionEvents, nameof(notifyVpnSessionEvents));
            Check.NotNull(reportFactory, nameof(reportFactory));
            Check.NotNull(anotherVpnDetectionService, nameof(anotherVpnDetectionService));
            Check.NotNull(productInstance, nameof(productInstance));
            Check.NotNull(eventTracker, nameof(eventTracker));

            _VpnProtocols = vpnProtocols;
            _ConnectionConfigurator = connectionConfigurator;
            _NotifyVpnSessionEvents = notifyVpnSessionEvents;
            _ReportFactory = reportFactory;
            _AnotherVpnDetectionService = anotherVpnDetectionService;
            _ProductInstance = productInstance;
            _EventTracker = eventTracker;

            _TaskQueue = new TaskQueue()
                .OwnLifetime(out _VpnSessionDisposable)
                .WithTimeout(_SynchronizationSyncTimeoutOverride)
                .WithLogging(nameof(VpnSessionManager));
            _StateLock = new object();
            _CancelAllTokensAllocator = new CancelAllTokensAllocator();
        }
        /// <summary>
        /// May be raised from the ConnectionBroken handler as well as from queued operations, not
        /// only from callers of this class.
        /// </summary>
        public event ValueEventHandler<VpnState> StateChanged;

        public VpnState State
        {
            get
            {
                lock (_StateLock)
                {
                    return _State;
                }
            }
            private set
            {
                // SetState reports whether the value differs, so repeated writes are silent:
                // ConnectWith sets Connecting and StartConnectionAsync sets it again, but only one
                // event fires. The event is raised after the lock is released.
                if (SetState(value))
                    StateChanged?.Invoke(this, new ValueEventArgs<VpnState>(value));
            }
        }

        public async ValueTask DisposeAsync()
        {
            // Queued so the session is released only after any operation already in the queue has
            // finished.
            await _TaskQueue.Enqueue(token => SynchronizationEndedAsync(), CancellationToken.None);

            await _VpnSessionDisposable.DisposeAsync().ConfigureAwait(false);

            // By this point SynchronizationEndedAsync has cleared _VpnSession, so Dispose only
            // touches the queue handle again.
            Dispose();
        }

        public void Dispose()
        {
            _VpnSession?.Dispose();
            Disposable.TryDispose(_VpnSessionDisposable);
        }

        #region Methods
        public async Task BeginSession(string protocol, VpnLocation virtualLocation, Reason reason)
        {
            Check.NotEmpty(protocol, nameof(protocol));
            Check.NotNull(virtualLocation, nameof(virtualLocation));
            Check.NotNull(reason, nameof(reason));

            // The token times out after the sync timeout or is cancelled by EndSession; the using
            // disposes it once the queued connect completes or fails.
            using (_CancelAllTokensAllocator.AllocateCancellationTokenWithTimeout(_SynchronizationSyncTimeoutOverride, out var cancellationToken))
                await _TaskQueue.WithOperationName(nameof(BeginSession)).Enqueue(token => ConnectWith(protocol, virtualLocation, reason, token), cancellationToken).ConfigureAwait(false);
        }

        public async Task RestartSession(VpnLocation virtualLocation, Reason reason)
        {
            Check.NotNull(virtualLocation, nameof(virtualLocation));
            Check.NotNull(reason, nameof(reason));

            using (_CancelAllTokensAllocator.AllocateCancellationTokenWithTimeout(_SynchronizationSyncTimeoutOverride, out var cancellationToken))
                await _TaskQueue.WithOperationName(nameof(RestartSession)).Enqueue(token => Restart(virtualLocation, reason, token), cancellationToken).ConfigureAwait(false);
        }

        public async Task EndSession(Reason reason)
        {
            Check.NotNull(reason, nameof(reason));

            // The pending connect keeps the queue busy, so queuing a disconnect here would wait
            // behind it; cancelling the tokens makes ConnectWith throw and set Disconnected
            // itself. Callers are not awaited until the connect has unwound.
            if (State == VpnState.Connecting)
            {   // we stop current ConnectAsync operation - TaskQueue list is unsuitable due to waiting in Disconnect method
                State = VpnState.Canceling;
                _CancelAllTokensAllocator.Cancel();
                return;
            }

            await _TaskQueue.WithOperationName(nameof(EndSession)).Enqueue(token => StopConnectedSessionAsync(), CancellationToken.None).ConfigureAwait(false);

            async Task StopConnectedSessionAsync()
            {
                // In any state other than Connected, the queued work does nothing.
                if (State == VpnState.Connected)
                {
                    State = VpnState.Disconnecting;

                    try
                    {
                        await DisconnectAsync(reason).ConfigureAwait(false);

                        await SynchronizationEndedAsync().ConfigureAwait(false);

                        State = VpnState.Disconnected;
                    }
                    catch (VpnException)
                    {
                        State = VpnState.Connected;
                        throw;
                    }
                }
            }
        }

        private async Task ConnectWith(string protocol, VpnLocation virtualLocation, Reason reason, CancellationToken token)
        {
            // Set by ConnectSessionAsync once OnSessionStarted has fired, so an ended notification
            // below is always paired with a started one.
            var wasConnection = false;
            State = VpnState.Connecting;
            try
            {
                var connection = await StartConnectionAsync(ConnectSessionAsync, reason).ConfigureAwait(false);

                // A ConnectionBroken event can set Disconnected while the session is starting; the
                // connect is then treated as failed and the catch below keeps State at
                // Disconnected.
                if (State == VpnState.Disconnected)
                {
                    if (wasConnection)
                        _NotifyVpnSessionEvents.OnSessionEnded(reason, connection.Info);

                    throw new VpnException("The VPN connection was lost while connecting.");
                }

                State = VpnState.Connected;
            }
            catch
            {
                State = VpnState.Disconnected;
                throw;
            }

            async Task<IVpnConnection> ConnectSessionAsync()
            {
                // Releases any session left from an earlier connect before PrepareVpnSession
                // replaces it.
                await SynchronizationEndedAsync().ConfigureAwait(false);

                PrepareVpnSession();

                var builder = VpnOptions.Builder(virtualLocation);

                try
                {
                    // Configuration itself is not cancellable; cancellation is checked right after
                    // it.
                    await _ConnectionConfigurator.ConfigureOptions(builder, CancellationToken.None);

                    token.ThrowIfCancellationRequested();

                    var profile = GetProtocol(protocol);

                    // If no protocol matches, Single throws InvalidOperationException before
                    // StartAsync, and StartConnectionAsync reports that as a failed connect.
                    var connection = await _VpnSession.StartAsync(profile, builder, reason, token).ConfigureAwait(false);

                    // Skips the started notification if the connection already broke during
                    // StartAsync.
                    if (State != VpnState.Disconnected)
                    {
                        _NotifyVpnSessionEvents.OnSessionStarted(connection.Info);
                        wasConnection = true;
                    }

                    // Covers a cancel that arrives after StartAsync returned: the started session
                    // is stopped and reported as ended before the exception unwinds.
                    await ThrowIfCanceledAsync().ConfigureAwait(false);

                    return connection;
                }
                catch (OperationCanceledException)
                {
                    // Also reached from ThrowIfCanceledAsync, so a session stopped there is then
                    // disposed and cleared here.
                    await SynchronizationEndedAsync().ConfigureAwait(false);
                    throw;
                }
            }

            async Task ThrowIfCanceledAsync()
            {
                try
                {
                    token.ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException)
                {
                    await DisconnectAsync(VpnConnectionReason.ManualOther).ConfigureAwait(false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike ConnectWith, this reuses the current _VpnSession through RestartAsync rather than
        /// building a new one, and stopping here sends no ended notification.
        /// </summary>
        private async Task Restart(VpnLocation virtualLocation, Reason reason, CancellationToken token)
        {
            if (State == VpnState.Connected)
            {
                State = VpnState.Disconnecting;

                try
                {
                    await _VpnSession.StopAsync(reason).ConfigureAwait(false);

                    State = VpnState.Disconnected;
                }
                catch
                {
                    State = VpnState.Connected;
                    throw;
                }
            }

            // ConnectAsync sets Connected on success and Disconnected on any failure; a restart
            // runs even when the state was not Connected.
            await ConnectAsync(() => StartConnectionAsync(RestartSessionAsync, reason)).ConfigureAwait(false);

            async Task<IVpnConnection> RestartSessionAsync()
            {
                var connection = await _VpnSession.RestartAsync(virtualLocation, reason, token).ConfigureAwait(false);

                _NotifyVpnSessionEvents.OnSessionRestarted(connection.Info);

                return connection;
            }
        }

        #endregion

        private bool SetState(VpnState state)
        {
            lock (_StateLock)
            {
                // The value is written in every case; only a real change is logged and reported as
                // true.
                var changed = _State != state;
                if (changed)
                {
                    _Logger.Trace("state changes from {0} to {1}.", _State, state);
                }

                _State = state;
                return changed;
            }
        }

        private async Task DisconnectAsync(Reason reason)
        {
            // With no session there is nothing to stop, so State and notifications are left
            // untouched.
            if (_VpnSession != null)
            {
                var connection = await _VpnSession.StopAsync(reason).ConfigureAwait(false);

                // State changes before OnSessionEnded, so handlers of that notification already
                // see Disconnected.
                State = VpnState.Disconnected;

                _NotifyVpnSessionEvents.OnSessionEnded(reason, connection.Info);
            }
        }

        private async Task ConnectAsync(Func<Task> connectFunc)
        {
            State = VpnState.Connecting;
            try
            {
                await connectFunc().ConfigureAwait(false);

                State = VpnState.Connected;
            }
            catch
            {
                State = VpnState.Disconnected;
                throw;
            }
        }

        /// <summary>
        /// Sets Connecting for both connect and restart paths, then reports any failure other than
        /// cancellation to OnFailedToConnect before rethrowing. TaskCanceledException derives from
        /// OperationCanceledException and is likewise not reported.
        /// </summary>
        private async Task<IVpnConnection> StartConnectionAsync(Func<Task<IVpnConnection>> connectFunc, Reason reason)
        {
            State = VpnState.Connecting;
            try
            {
                return await connectFunc().ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _NotifyVpnSessionEvents.OnFailedToConnect(reason, ex);
                throw;
            }
        }

        private void PrepareVpnSession()
        {
            // Each connect gets a new session; the handler attached here is detached in
            // SynchronizationEndedAsync.
            _VpnSession = new VpnSession(_ReportFactory, _AnotherVpnDetectionService, _ProductInstance, _EventTracker);
            _VpnSession.ConnectionBroken += VpnSession_ConnectionBroken;
        }

        private async Task SynchronizationEndedAsync()
        {
            if (_VpnSession != null)
            {
                // Detached before disposal so a disposed session can no longer change State.
                _VpnSession.ConnectionBroken -= VpnSession_ConnectionBroken;

                await _VpnSession.DisposeAsync().ConfigureAwait(false);
                _VpnSession = null;
            }
        }

        private IVpnProtocol GetProtocol(string protocol)
        {
            return _VpnProtocols.Single(profile => profile.Name == protocol);
        }

        /// <summary>
        /// Runs outside the task queue, so it can change State in the middle of a queued connect or
        /// restart.
        /// </summary>
        private void VpnSession_ConnectionBroken(object sender, ValueEventArgs<IVpnConnectionInfo> e)
        {
            State = VpnState.Disconnected;
            _NotifyVpnSessionEvents.OnConnectionBroken(e.Value);
        }
    }
}
