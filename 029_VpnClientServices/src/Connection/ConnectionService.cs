/*
 * Wraps the VPN layer's connect and disconnect commands and its state feed in a simpler connection
 * API. Start turns the outcome of a connect attempt, including each exception family, into a
 * ConnectionAttemptResult instead of throwing, and records success in
 * ValueProviderAggregator.WasConnected. Stop clears that flag before disconnecting. VPN state
 * changes are mapped to ConnectionState and re-raised only when the mapped value differs from the
 * last one raised. Dispose detaches from the state feed.
 */
namespace Velbelor.Windows.Services.Connection
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.ExtProc.Hydra;
    using Foundation.Vpn.Commands;
    using Foundation.Vpn;
    using IVpnStateInfo = Foundation.Vpn.Common.IVpnStateInfo;
    using Foundation.Vpn.Common;
    using NLog;
    using Velbelor.Windows.Sdk;
    using Velbelor.Windows.Sdk.Management;

    internal class ConnectionService : IConnectionService, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Last state raised through StateChanged. It starts at the enum default, so a first change
        /// to that value is not raised.
        /// </summary>
        private ConnectionState _oldState;

        public ConnectionService(
            IVpnStateInfo vpnStateInfo,
            IVpnConnectCommand vpnConnectCommand,
            IVpnDisconnectCommand vpnDisconnectCommand,
            ValueProviderAggregator valueProviderAggregator)
        {
            VpnStateInfo = Check.NotNull(vpnStateInfo, nameof(vpnStateInfo));
            VpnConnectCommand = Check.NotNull(vpnConnectCommand, nameof(vpnConnectCommand));
            VpnDisconnectCommand = Check.NotNull(vpnDisconnectCommand, nameof(vpnDisconnectCommand));
            ValueProviderAggregator = Check.NotNull(valueProviderAggregator, nameof(valueProviderAggregator));

            VpnStateInfo.StateChanged += HandleStateChanged;
        }

        /// <summary>
        /// Raised only from HandleStateChanged, and only when the mapped state changes.
        /// </summary>
        public event ValueEventHandler<ConnectionState> StateChanged;

        private IVpnStateInfo VpnStateInfo { get; }

        private IVpnConnectCommand VpnConnectCommand { get; }

        private IVpnDisconnectCommand VpnDisconnectCommand { get; }

        private ValueProviderAggregator ValueProviderAggregator { get; }

        public ConnectionState State
        {
            // Read from the VPN layer on each access rather than from _oldState. It throws
            // ArgumentOutOfRangeException for an unmapped VpnState.
            get { return MapState(VpnStateInfo.State); }
        }

        public async Task<ConnectionAttemptResult> Start(VpnLocation location, string reason)
        {
            try
            {
                // The "hydra" argument is passed as it stands. The trigger is always Unknown
                // whatever the reason text is, and ConfigureAwait(false) lets the rest run without
                // the caller's synchronization context.
                bool result = await VpnConnectCommand.ConnectToAsync("hydra", location.Code, new Reason(reason, Reason.ReasonTrigger.Unknown)).ConfigureAwait(false);
                // Stored on every completed attempt, so a false result clears an earlier true.
                ValueProviderAggregator.WasConnected.Value = result;

                return result
                    ? ConnectionAttemptResult.Success
                    : ConnectionAttemptResult.NotConnected;
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is treated as an outcome rather than an error, so it is logged at
                // Debug level.
                Logger.Debug(ex, CultureInfo.InvariantCulture, "{0}: VPN connection attempt was canceled.", nameof(Start));
                return ConnectionAttemptResult.Canceled;
            }
            catch (Foundation.Vpn.Common.InternalVpnException ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Failed to start VPN connection due to internal VPN exception.", nameof(Start));
                return ConnectionAttemptResult.VpnFailure;
            }
            catch (HydraException ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Failed to start VPN connection due to hydra exception.", nameof(Start));
                // The inner exception chooses the result. A service management failure gives
                // ServiceFailure, a cancellation gives Canceled, and anything else, including no
                // inner exception, gives VpnFailure.
                var innerException = ex.InnerException;
                switch (innerException)
                {
                    case ServiceManagementException serviceEx:
                        Logger.Error(serviceEx, CultureInfo.InvariantCulture, "{0}: Failed to start VPN connection due to service connection failure.", nameof(Start));
                        return ConnectionAttemptResult.ServiceFailure;
                    case OperationCanceledException canceledEx:
                        Logger.Debug(canceledEx, CultureInfo.InvariantCulture, "{0}: VPN connection attempt was canceled.", nameof(Start));
                        return ConnectionAttemptResult.Canceled;
                }

                return ConnectionAttemptResult.VpnFailure;
            }
            catch (Foundation.Vpn.VpnAdapterException ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Failed to start VPN connection due to adapter failure.", nameof(Start));
                return ConnectionAttemptResult.AdapterFailure;
            }
            catch (Exception ex)
            {
                // Placed last so that the specific handlers above take precedence; any other
                // exception becomes UnexpectedFailure.
                Logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Unexpected exception - please investigate.", nameof(Start));
                return ConnectionAttemptResult.UnexpectedFailure;
            }
        }

        public async Task<bool> Stop(string reason)
        {
            try
            {
                // Cleared before the disconnect call, so the flag stays false even if
                // DisconnectAsync throws.
                ValueProviderAggregator.WasConnected.Value = false;
                await VpnDisconnectCommand.DisconnectAsync(new Reason(reason, Reason.ReasonTrigger.Unknown)).ConfigureAwait(false);
                // True only means DisconnectAsync completed without an exception; any exception
                // gives false.
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to stop VPN connection.");
                return false;
            }
        }

        public void Dispose()
        {
            VpnStateInfo.StateChanged -= HandleStateChanged;
        }

        /// <summary>
        /// Each VpnState maps to the ConnectionState of the same name. An unlisted value throws,
        /// and the exception reaches callers of State and HandleStateChanged.
        /// </summary>
        private static ConnectionState MapState(VpnState state)
        {
            switch (state)
            {
                case VpnState.Disconnected:
                    return ConnectionState.Disconnected;
                case VpnState.Connecting:
                    return ConnectionState.Connecting;
                case VpnState.Canceling:
                    return ConnectionState.Canceling;
                case VpnState.Connected:
                    return ConnectionState.Connected;
                case VpnState.Disconnecting:
                    return ConnectionState.Disconnecting;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, "Unknown vpn state!");
            }
        }

        private void HandleStateChanged(object sender, ValueEventArgs<VpnState> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: VPN connection manager state is changed to '{1}'.", nameof(HandleStateChanged), e.Value);

            ConnectionState state = MapState(e.Value);

            // Example: the sequence Connecting, Connecting, Connected raises two events, one for
            // Connecting and one for Connected.
            if (state != _oldState)
            {
                _oldState = state;
                RaiseStateChanged(state);
            }
        }

        private void RaiseStateChanged(ConnectionState state)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: Connection service state is changed to '{1}'.", nameof(RaiseStateChanged), state);
            StateChanged.SafeEmit(this, state);
        }
    }
}
