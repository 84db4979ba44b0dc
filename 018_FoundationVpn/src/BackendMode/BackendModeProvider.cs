/*
 * Tracks which backend mode the current VPN session uses by reacting to session events. On start
 * or restart, a connection marked Partner triggers an asynchronous server version query: a Unified
 * server yields Partner, any other type yields Consumer, and a failed query leaves None. A
 * Consumer connection maps directly to Consumer. Ending or breaking a session resets the mode to
 * None and cancels any pending query, while a failed connect whose exception message is
 * "VpnLocation" sets Partner. Each change is written to a shared catalog value and then raised
 * through VpnBackendModeChanged.
 */
using System;
using System.Threading;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.ServerVersion;
using NLog;

namespace Foundation.Vpn.BackendMode
{
    public sealed class BackendModeProvider : IBackendModeProvider, IDisposable
    {
        #region Private Fields

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IVpnSessionEvents _vpnSessionEvents;
        private readonly IServerVersionChecker _serverVersionChecker;
        /// <summary>
        /// Obtained with an `as` cast, so it is null if the catalog's provider is not writable; the
        /// property then reads None and writes are skipped.
        /// </summary>
        private readonly IValuable<VpnBackendModeState> _backendMode;

        /// <summary>
        /// Belongs to the version query in flight; a new one is created for each Partner connection
        /// and cancelled on disconnect or Dispose.
        /// </summary>
        private CancellationTokenSource _getServerVersionTokenSource;

        #endregion

        #region Public Constructors

        public BackendModeProvider(
            IVpnSessionEvents vpnSessionEvents,
            IValueProviderCatalog valueProviderCatalog,
            IServerVersionChecker serverVersionChecker)
        {
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

            _vpnSessionEvents = Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));
            _serverVersionChecker = Check.NotNull(serverVersionChecker, nameof(serverVersionChecker));
            _backendMode = valueProviderCatalog.Get<VpnBackendModeState>(
                KnownValues.BackendMode) as IValuable<VpnBackendModeState>;

            // Start and restart share one handler, as do end and broken connection; Dispose
            // removes exactly these five subscriptions.
            _vpnSessionEvents.SessionStarted += OnConnected;
            _vpnSessionEvents.SessionRestarted += OnConnected;
            _vpnSessionEvents.SessionEnded += OnDisconnected;
            _vpnSessionEvents.ConnectionBroken += OnDisconnected;
            _vpnSessionEvents.FailedToConnect += OnFailedToConnect;
        }

        #endregion

        #region Public Events

        public event ValueEventHandler<VpnBackendModeState> VpnBackendModeChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Falls back to None both when the shared value is missing and when it holds null.
        /// </summary>
        public VpnBackendModeState VpnBackendMode => _backendMode?.Value ?? VpnBackendModeState.None;

        #endregion

        #region Private Methods

        /// <summary>
        /// This is an async void event handler, so the catch blocks below keep query failures from
        /// escaping to the event source.
        /// </summary>
        private async void OnConnected(object sender, ValueEventArgs<IVpnConnectionInfo> e)
        {
            // A restart can arrive while an earlier query is still pending, so that query is
            // cancelled before a new token source replaces it.
            if (_getServerVersionTokenSource?.IsCancellationRequested == false)
            {
                _getServerVersionTokenSource?.Cancel();
                _getServerVersionTokenSource?.Dispose();
            }

            // Stays None when the connection is neither Partner nor Consumer, or when the server
            // query throws.
            var backendMode = VpnBackendModeState.None;

            if (e.Value.BackendMode == Foundation.Vpn.VpnBackendMode.Partner)
            {
                try
                {
                    // Each query gets a fresh source because a cancelled or disposed source cannot
                    // be reused.
                    _getServerVersionTokenSource = new CancellationTokenSource();
                    var serverVersionInfo =
                        await _serverVersionChecker.GetServerVersion(e.Value,
                                _getServerVersionTokenSource.Token);

                    Logger.Info($"Received {KnownValues.BackendMode} value {serverVersionInfo}");

                    // Only a server reporting the unified type counts as partner; any other reported
                    // type is treated as consumer.
                    backendMode = serverVersionInfo.Type == ServerType.Unified
                        ? VpnBackendModeState.Partner
                        : VpnBackendModeState.Consumer;
                }
                catch (InvalidOperationException ex)
                {
                    Logger.Error(ex);
                }
                catch (OperationCanceledException ex)
                {
                    Logger.Error(ex);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            else if (e.Value.BackendMode == Foundation.Vpn.VpnBackendMode.Consumer)
            {
                backendMode = VpnBackendModeState.Consumer;
            }

            // Only a real change is stored and announced. For example, a stored Consumer followed
            // by a new Consumer raises no event.
            if (backendMode != VpnBackendMode)
            {
                HandleBackendModeChanged(backendMode);
            }
        }

        /// <summary>
        /// The event carries the value read back through VpnBackendMode, so when the shared value
        /// is absent subscribers receive None.
        /// </summary>
        private void HandleBackendModeChanged(VpnBackendModeState vpnBackendMode)
        {
            Logger.Info($"{KnownValues.BackendMode} changed to value {vpnBackendMode}");

            if (_backendMode != null)
            {
                _backendMode.Value = vpnBackendMode;
            }

            VpnBackendModeChanged.SafeEmit(this, VpnBackendMode);
        }

        /// <summary>
        /// Unlike OnConnected, this resets to None and raises the event even when the mode is
        /// already None.
        /// </summary>
        private void OnDisconnected(object sender, ValueEventArgs<IVpnConnectionInfo> e)
        {
            HandleBackendModeChanged(VpnBackendModeState.None);

            if (_getServerVersionTokenSource?.IsCancellationRequested == false)
            {
                _getServerVersionTokenSource?.Cancel();
                _getServerVersionTokenSource?.Dispose();
            }
        }

        private void OnFailedToConnect(object sender, FailedToConnectEventArgs e)
        {
            // nameof produces the literal "VpnLocation", and the match ignores case. A match sets
            // Partner without querying the server and always raises the event.
            if (e.Exception != null && e.Exception.Message.Equals(
                nameof(KnownValues.VpnLocation), StringComparison.OrdinalIgnoreCase))
            {
                HandleBackendModeChanged(VpnBackendModeState.Partner);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Unsubscribing first stops new handlers from running before the pending query is
            // cancelled.
            _vpnSessionEvents.SessionStarted -= OnConnected;
            _vpnSessionEvents.SessionRestarted -= OnConnected;
            _vpnSessionEvents.SessionEnded -= OnDisconnected;
            _vpnSessionEvents.ConnectionBroken -= OnDisconnected;
            _vpnSessionEvents.FailedToConnect -= OnFailedToConnect;

            if (_getServerVersionTokenSource?.IsCancellationRequested == false)
            {
                _getServerVersionTokenSource?.Cancel();
                _getServerVersionTokenSource?.Dispose();
            }
        }

        #endregion
    }
}
