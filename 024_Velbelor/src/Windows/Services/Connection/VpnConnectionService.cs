/*
 * Adapts a lower-level VPN layer to the connection-service contract by translating VPN states into
 * connection states and running the connect and disconnect commands. The constructor subscribes to
 * the VPN state info's change event. Each change is converted, compared with the last state
 * reported, and passed on to subscribers only when it differs. Start maps the connect command's
 * outcome and its exception types onto attempt results, while Stop turns any failure into false,
 * and both keep the aggregator's WasConnected flag in step. Dispose removes the subscription
 * again.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Velbelor.Windows.Sdk.Management;
using Foundation.Common;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Common;
using Foundation.Vpn.Commands;
using NLog;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Services.Connection;

namespace Velbelor.Windows.Services.Connection
{
    /// <summary>
    ///     Service to work with service connect/disconnect.
    /// </summary>
    internal class VpnConnectionService : IConnectionService, IDisposable
    {
        #region Constants and Fields

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Last state passed to subscribers, which HandleStateChanged compares against to drop
        /// repeats. It starts at the enum's default value, so a first converted state equal to that
        /// default is never raised.
        /// </summary>
        private ConnectionState _lastConnectionState;

        /// <summary>
        /// Subscriber list behind the custom StateChanged accessors. Delegates are immutable, so
        /// each add or remove swaps in a whole new list, and a reader holding the old reference
        /// still sees a complete one.
        /// </summary>
        private ValueEventHandler<ConnectionState> _stateChanged;

        private readonly IVpnStateInfo _vpnStateInfo;

        private readonly IVpnConnectCommand _vpnConnectCommand;

        private readonly IVpnDisconnectCommand _vpnDisconnectCommand;

        private readonly ValueProviderAggregator _valueProviderAggregator;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="vpnStateInfo">vpn state information service</param>
        /// <param name="connectCommand">command to connect to location</param>
        /// <param name="disconnectCommand">command to disconnect from location</param>
        public VpnConnectionService(
            IVpnStateInfo vpnStateInfo,
            IVpnConnectCommand connectCommand,
            IVpnDisconnectCommand disconnectCommand,
            ValueProviderAggregator valueProviderAggregator)
        {
            _vpnStateInfo = vpnStateInfo.AssertNotNull("vpnStateInfo");
            _vpnConnectCommand = connectCommand.AssertNotNull("connectCommand");
            _vpnDisconnectCommand = disconnectCommand.AssertNotNull("disconnectCommand");
            _valueProviderAggregator = valueProviderAggregator.AssertNotNull("valueProviderAggregator");

            // Subscribing here ties this instance's lifetime to the state info, which keeps it
            // reachable and keeps calling it until Dispose removes the same handler.
            VpnStateInfo.StateChanged += HandleStateChanged;
        }

        #endregion

        #region Public Events

        /// <summary>
        ///     Occurs when connection state is changed.
        /// </summary>
        public event ValueEventHandler<ConnectionState> StateChanged
        {
            // Lock-free add. It combines the new handler with a snapshot and stores the result
            // only if the field still holds that snapshot. If another thread changed the field in
            // between, CompareExchange returns the newer list and the loop retries on it, so no
            // concurrent add or remove is lost.
            add
            {
                ValueEventHandler<ConnectionState> previousHandler;
                ValueEventHandler<ConnectionState> currentHandler = _stateChanged;
                do
                {
                    previousHandler = currentHandler;
                    ValueEventHandler<ConnectionState> newHandler =
                        (ValueEventHandler<ConnectionState>)Delegate.Combine(previousHandler, value);
                    currentHandler =
                        System.Threading.Interlocked.CompareExchange(
                            ref _stateChanged,
                            newHandler,
                            previousHandler);
                }
                while (currentHandler != previousHandler);
            }
            // Mirrors add using Delegate.Remove. Removing a handler that is not subscribed leaves
            // the list unchanged, and removing the last one stores null.
            remove
            {
                ValueEventHandler<ConnectionState> previousHandler;
                ValueEventHandler<ConnectionState> currentHandler = _stateChanged;
                do
                {
                    previousHandler = currentHandler;
                    ValueEventHandler<ConnectionState> newHandler =
                        (ValueEventHandler<ConnectionState>)Delegate.Remove(previousHandler, value);
                    currentHandler =
                        System.Threading.Interlocked.CompareExchange(
                            ref _stateChanged,
                            newHandler,
                            previousHandler);
                }
                while (currentHandler != previousHandler);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets instance of vpn state information.
        /// </summary>
        private IVpnStateInfo VpnStateInfo
        {
            get
            {
                return _vpnStateInfo;
            }
        }

        /// <summary>
        ///     Gets instance of connect command.
        /// </summary>
        private IVpnConnectCommand VpnConnectCommand
        {
            get
            {
                return _vpnConnectCommand;
            }
        }

        /// <summary>
        ///     Gets instance of disconnect command.
        /// </summary>
        private IVpnDisconnectCommand VpnDisconnectCommand
        {
            get
            {
                return _vpnDisconnectCommand;
            }
        }

        /// <summary>
        ///     Gets instance of value provider aggregator.
        /// </summary>
        private ValueProviderAggregator ValueProviderAggregator
        {
            get { return _valueProviderAggregator; }
        }

        /// <summary>
        ///     Gets actual connection state.
        /// </summary>
        public ConnectionState State
        {
            get
            {
                // Reads the live VPN state on every call rather than _lastConnectionState, so it
                // can differ from the value last raised. A VPN state outside the five mapped ones
                // throws from here.
                return ConvertConnectionState(VpnStateInfo.State);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Start vpn service.
        /// </summary>
        /// <param name="location">location to connect</param>
        /// <param name="reason">reason of connect</param>
        /// <returns>connection attempt result</returns>
        public async Task<ConnectionAttemptResult> Start(VpnLocation location, string reason)
        {
            ConnectionAttemptResult result;

            try
            {
                // Passes null as the first argument and only the location's code. location.Code is
                // read inside the try, so a null location ends in the general catch as
                // UnexpectedFailure.
                bool connected =
                    await VpnConnectCommand.ConnectToAsync(null, location.Code, reason).ConfigureAwait(false);

                // The flag is written only when the command returns normally. If the command
                // throws, the flag keeps its previous value.
                ValueProviderAggregator.WasConnected.Value = connected;

                // A false return with no exception is reported the same way as an internal VPN
                // error.
                result = connected ? ConnectionAttemptResult.Success : ConnectionAttemptResult.VpnFailure;
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is logged at Debug level, unlike the failures below, and is
                // reported as Canceled rather than as a failure.
                Logger.Debug(
                    ex,
                    CultureInfo.InvariantCulture,
                    "{0} thrown, reporting Canceled",
                    "OperationCanceledException");
                result = ConnectionAttemptResult.Canceled;
            }
            catch (InternalVpnException ex)
            {
                Logger.Error(
                    ex,
                    CultureInfo.InvariantCulture,
                    "{0} was caught while connecting; hydra may have failed to start, or the vpn adapter isn't available",
                    "InternalVpnException");
                result = ConnectionAttemptResult.VpnFailure;
            }
            catch (HydraException ex)
            {
                Logger.Error(
                    ex,
                    CultureInfo.InvariantCulture,
                    "{0} was caught while connecting; hydra is installed but there is a problem",
                    "HydraException");

                // HydraException is classified by its inner exception. A service management error
                // becomes ServiceFailure and a wrapped cancellation becomes Canceled. Anything
                // else, including no inner exception at all, since type patterns never match null,
                // falls to VpnFailure.
                switch (ex.InnerException)
                {
                    case ServiceManagementException managementException:
                        Logger.Error(
                            managementException,
                            CultureInfo.InvariantCulture,
                            "Service Management Error was caught in HydraException. There is likely a service management issue");
                        result = ConnectionAttemptResult.ServiceFailure;
                        break;
                    case OperationCanceledException operationCanceled:
                        Logger.Debug(
                            operationCanceled,
                            CultureInfo.InvariantCulture,
                            "{0} thrown, reporting Canceled",
                            "OperationCanceledException");
                        result = ConnectionAttemptResult.Canceled;
                        break;
                    default:
                        result = ConnectionAttemptResult.VpnFailure;
                        break;
                }
            }
            catch (VpnAdapterException ex)
            {
                Logger.Error(
                    ex,
                    CultureInfo.InvariantCulture,
                    "{0} was caught while connecting; failed to setup adapter",
                    "InternalVpnException");
                // Adapter setup errors get their own result, kept apart from VpnFailure.
                result = ConnectionAttemptResult.AdapterFailure;
            }
            catch (Exception ex)
            {
                // Any exception not matched above ends here. This includes the one from reading
                // the code of a null location. The runtime type name is logged because nothing
                // else identifies it.
                Logger.Error(
                    ex,
                    CultureInfo.InvariantCulture,
                    "{0} was thrown while connecting; that's unexpected",
                    ex.GetType().Name);
                result = ConnectionAttemptResult.UnexpectedFailure;
            }

            // Each catch assigns result, so exceptions from the connect call reach the caller only
            // as a returned value.
            return result;
        }

        /// <summary>
        ///     Stop vpn service.
        /// </summary>
        /// <param name="reason">reason of disconnect</param>
        /// <returns>true if the vpn was stopped</returns>
        public async Task<bool> Stop(string reason)
        {
            try
            {
                // The flag is cleared before the disconnect is attempted, so it stays false even
                // when DisconnectAsync throws and Stop returns false.
                ValueProviderAggregator.WasConnected.Value = false;

                await VpnDisconnectCommand.DisconnectAsync(reason).ConfigureAwait(false);

                return true;
            }
            catch (Exception ex)
            {
                // Every failure, cancellation included, is logged and collapsed into false. Unlike
                // Start, this method does not separate exception types.
                Logger.Error(ex, "failed to stop the vpn");
                return false;
            }
        }

        /// <summary>
        ///     Tries to close unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Detaches the handler added in the constructor. After this, VPN changes no longer
            // update _lastConnectionState or reach subscribers.
            VpnStateInfo.StateChanged -= HandleStateChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Method to convert vpn state to connection state.
        /// </summary>
        /// <param name="vpnState">vpn state to convert</param>
        /// <returns>correspondent connetion state</returns>
        private static ConnectionState ConvertConnectionState(VpnState vpnState)
        {
            // Maps five VPN states one to one, with Stopping becoming Canceling rather than
            // Disconnecting. Any other value throws ArgumentOutOfRangeException.
            switch (vpnState)
            {
                case VpnState.Closed:
                    return ConnectionState.Disconnected;
                case VpnState.Opening:
                    return ConnectionState.Connecting;
                case VpnState.Stopping:
                    return ConnectionState.Canceling;
                case VpnState.InOperation:
                    return ConnectionState.Connected;
                case VpnState.Closing:
                    return ConnectionState.Disconnecting;
                default:
                    throw new ArgumentOutOfRangeException(nameof(vpnState), vpnState, null);
            }
        }

        /// <summary>
        ///     Handles vpn state change.
        /// </summary>
        private void HandleStateChanged(object sender, ValueEventArgs<VpnState> e)
        {
            // Runs on whatever thread the state info raises its event on. This method does no
            // thread switching of its own.
            Logger.Trace(
                CultureInfo.InvariantCulture,
                "{0}.HandleStateChanged; state: {1}",
                this.GetType().Name,
                e.Value);

            // An unmapped state throws here, back into the code that raised the VPN event, before
            // _lastConnectionState is touched.
            ConnectionState newConnectionState = ConvertConnectionState(e.Value);

            // Example: the sequence Opening, InOperation, InOperation raises Connecting and then
            // Connected once each, and the repeated InOperation is dropped. Two VPN states mapping
            // to the same connection state would also collapse into one event.
            if (newConnectionState != _lastConnectionState)
            {
                // Updated before raising, so a subscriber that reads back through this service
                // during the event sees the new state as already reported.
                _lastConnectionState = newConnectionState;

                RaiseStateChanged(newConnectionState);
            }
        }

        /// <summary>
        ///     Raises event that vpn state is changed.
        /// </summary>
        /// <param name="state">new vpn state</param>
        private void RaiseStateChanged(ConnectionState state)
        {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                "{0}.RaiseStateChanged; state: {1}",
                this.GetType().Name,
                state);

            // Called on the field directly, which is null when there are no subscribers, so
            // SafeEmit receives null in that case.
            _stateChanged.SafeEmit(this, state);
        }

        #endregion
    }
}
