/*
 * Reconnects or disconnects the VPN on its own in response to VPN session events and network
 * changes. Initialize subscribes four handlers and Dispose removes them. A broken VPN connection
 * passes a settling check before a reconnect. Wireless-connection and primary-interface changes
 * choose between a forced reconnect, a disconnect or nothing, based on the VPN state and two
 * catalog flags. Every reconnect and disconnect runs through one shared Polly circuit breaker, so
 * failures of either kind count together. A new VPN session resets that breaker.
 */
namespace Foundation.Vpn
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Common.Data;
    using Foundation.Common.Diagnostics;
    using Foundation.Common.Networking;
    using Foundation.Common.Networking.Wireless;
    using Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;
    using Foundation.Composition;
    using Foundation.Networking;
    using Foundation.Networking.Wireless;
    using Foundation.Vpn.Commands;
    using Foundation.Vpn.Common;
    using NLog;
    using Polly;
    using Polly.CircuitBreaker;

    /// <summary>
    /// Does nothing until Initialize is called. Dispose must run to detach its handlers from the
    /// event sources, because those subscriptions hold references to this instance for as long as
    /// the sources live.
    /// </summary>
    internal sealed class VpnAutoReconnectService : IContainerScopeService, IDisposable
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Open duration of the circuit breaker: once it breaks, each reconnect or disconnect is
        /// rejected for this long before Polly lets a trial call through.
        /// </summary>
        private static readonly TimeSpan _monitorPeriod = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Upper bound passed to WaitForInternetConnection when the settling check finds the
        /// internet not yet reachable.
        /// </summary>
        private static readonly TimeSpan _internetConnectionAwait = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Delay settings to ensure that all network interfaces are settled.
        /// </summary>
        private static readonly TimeSpan _wirelessReconnectDelay = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Pause taken inside the breaker before every reconnect command, forced or not.
        /// </summary>
        private static readonly TimeSpan _primaryNetworkReconnectDelay = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Its Value is read at each decision rather than cached here. When true, a broken
        /// connection is reconnected, and a VPN found Disconnected after a network change is
        /// reconnected.
        /// </summary>
        private readonly IValueProvider<Bool> _turnOffAutoReconnect;
        /// <summary>
        /// When false, no path reconnects. Network changes on a Connected VPN disconnect instead,
        /// and the settling check fails at once.
        /// </summary>
        private readonly IValueProvider<Bool> _wasLastReconnectSuccessful;
        private readonly INetworkConnectivityProvider _networkConnectivityProvider;
        private readonly IVpnStateInfo _vpnStateInfo;
        private readonly IVpnSessionEvents _vpnSessionEvents;
        private readonly IVpnReconnectCommand _reconnectCommand;
        private readonly IVpnDisconnectCommand _disconnectCommand;
        private readonly IAutoConfigurationEvents _autoConfigurationEvents;
        private readonly Foundation.Networking.IPrimaryNetworkInterfaceProvider _primaryNetworkInterfaceProvider;
        /// <summary>
        /// Shared by ExecuteReconnect and ExecuteDisconnect, so a false result from either counts
        /// toward the same failure total.
        /// </summary>
        private readonly AsyncCircuitBreakerPolicy<bool> _circuitBreaker;

        private bool _isVpnTunnel;

        public VpnAutoReconnectService(
            INetworkConnectivityProvider networkConnectivityProvider,
            IVpnStateInfo vpnStateInfo,
            IVpnSessionEvents vpnSessionEvents,
            IVpnReconnectCommand reconnectCommand,
            IVpnDisconnectCommand disconnectCommand,
            IAutoConfigurationEvents autoConfigurationEvents,
            Foundation.Networking.IPrimaryNetworkInterfaceProvider primaryNetworkInterfaceProvider,
            IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(networkConnectivityProvider, nameof(networkConnectivityProvider));
            Check.NotNull(vpnStateInfo, nameof(vpnStateInfo));
            Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));
            Check.NotNull(reconnectCommand, nameof(reconnectCommand));
            Check.NotNull(disconnectCommand, nameof(disconnectCommand));
            Check.NotNull(autoConfigurationEvents, nameof(autoConfigurationEvents));
            Check.NotNull(primaryNetworkInterfaceProvider, nameof(primaryNetworkInterfaceProvider));
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

            this._networkConnectivityProvider = networkConnectivityProvider;
            this._vpnStateInfo = vpnStateInfo;
            this._vpnSessionEvents = vpnSessionEvents;
            this._reconnectCommand = reconnectCommand;
            this._disconnectCommand = disconnectCommand;
            this._autoConfigurationEvents = autoConfigurationEvents;
            this._primaryNetworkInterfaceProvider = primaryNetworkInterfaceProvider;

            this._turnOffAutoReconnect = valueProviderCatalog.Get<Bool>(VpnVariables.TurnOffAutoReconnectValueIdentifier);
            this._wasLastReconnectSuccessful = valueProviderCatalog.Get<Bool>(VpnVariables.WasLastReconnectSuccessfulValueIdentifier);

            // A false result is handled as a failure. Example: three false results in a row, from
            // reconnects and disconnects in any mix, open the circuit for five minutes, and the
            // onBreak callback logs that wait. During that time calls throw
            // BrokenCircuitException, which the Execute methods catch as
            // ExecutionRejectedException. Afterwards a trial call decides whether the circuit
            // closes again. A true result in between restarts the count.
            this._circuitBreaker = Policy
                .HandleResult<bool>(result => !result)
                .CircuitBreakerAsync(
                    3,
                    _monitorPeriod,
                    (result, timespan) => _logger.Trace(CultureInfo.InvariantCulture, "Trying to reconnect, waiting: {0}", timespan),
                    () => { });
        }

        /// <summary>
        /// Detaches exactly the four handlers that Initialize attached.
        /// </summary>
        public void Dispose()
        {
            this._vpnSessionEvents.SessionStarted -= this.VpnSessionEventsOnSessionStarted;
            this._vpnSessionEvents.ConnectionBroken -= this.VpnSessionEventsOnUnexpectedConnectionBrake;
            this._autoConfigurationEvents.ConnectionCompleted -= this.HandleWirelessConnectionCompleted;
            this._primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterfaceChanged -= this.HandlePrimaryIPv4HardwareNetworkInterfaceChanged;
        }

        /// <summary>
        /// Meant to run once after construction; a second call would attach every handler again, so
        /// each event would be handled twice.
        /// </summary>
        public void Initialize()
        {
            this._vpnSessionEvents.SessionStarted += this.VpnSessionEventsOnSessionStarted;
            this._vpnSessionEvents.ConnectionBroken += this.VpnSessionEventsOnUnexpectedConnectionBrake;
            this._autoConfigurationEvents.ConnectionCompleted += this.HandleWirelessConnectionCompleted;
            this._primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterfaceChanged += this.HandlePrimaryIPv4HardwareNetworkInterfaceChanged;

            // The handlers are attached before this lookup. If no primary IPv4 interface is
            // available, the exception is only logged, the service keeps running and _isVpnTunnel
            // keeps its default of false.
            try
            {
                this._isVpnTunnel = this._primaryNetworkInterfaceProvider.PrimaryIPv4NetworkInterface.IsTunnel();
            }
            catch (System.Net.NetworkInformation.NetworkInformationException nie)
            {
                _logger.Error(nie, CultureInfo.InvariantCulture, "{0}", "No primary IPv4 hardware network interface is available");
            }
        }

        /// <summary>
        /// A newly started session closes the circuit and clears its failure count. The next break
        /// can therefore try to reconnect at once, even if the breaker had been open.
        /// </summary>
        private void VpnSessionEventsOnSessionStarted(object? sender, EventArgs e)
        {
            this._circuitBreaker.Reset();
        }

        /// <summary>
        /// Runs on an unexpected break of the VPN connection. An exception escaping an async void
        /// method cannot be caught by the event raiser, so everything is caught and logged here.
        /// </summary>
        private async void VpnSessionEventsOnUnexpectedConnectionBrake(object? sender, EventArgs e)
        {
            try
            {
                await this.CreateReconnectionMonitorAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, CultureInfo.InvariantCulture, "{0}", "Auto reconnect failed");
            }
        }

        private async void HandleWirelessConnectionCompleted(object? sender, ValueEventArgs<ConnectionCompletedNotification> e)
        {
            try
            {
                _logger.Trace(CultureInfo.InvariantCulture, "{0}: {1} {2}", nameof(this.HandleWirelessConnectionCompleted), "Reason code:", e.Value.Details.ReasonCode);

                // Determine auto-connection reason & network interface state to mitigate stale events
                if (!e.Value.InterfaceGuid.TryCreateFromGuid(out var notificationInterface))
                {
                    _logger.Warn(CultureInfo.InvariantCulture, "{0}: Unable to map {1} to network interface", nameof(this.HandleWirelessConnectionCompleted), e.Value.InterfaceGuid);
                    return;
                }

                // Events for an interface other than the current primary hardware interface are
                // ignored. When the primary is Unknown, any interface that maps successfully is
                // accepted.
                if (notificationInterface != this._primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterface
                    && this._primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterface != NetworkInterfaceIndex.Unknown)
                {
                    _logger.Trace(CultureInfo.InvariantCulture, "{0}: {1} is not the primary network interface", nameof(this.HandleWirelessConnectionCompleted), notificationInterface);
                    return;
                }

                // Only a successful connection leads to action; every other reason code falls
                // through and does nothing.
                if (e.Value.Details.ReasonCode == WlanReasonCode.Success)
                {
                    _logger.Info(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.HandleWirelessConnectionCompleted), e.Value.Details.Ssid);

                    // When Connected, the tunnel is forcibly reconnected, or dropped instead if
                    // the previous reconnect failed. A forced reconnect skips the settling check
                    // but still goes through the circuit breaker.
                    if (this._vpnStateInfo.State == VpnState.Connected)
                    {
                        // reconnect only if the last reconnect was successful
                        if ((bool)this._wasLastReconnectSuccessful.Value)
                        {
                            _logger.Info(CultureInfo.InvariantCulture, "{0}: reconnecting VPN to reestablish connection", nameof(this.HandleWirelessConnectionCompleted));
                            await this.ExecuteReconnect(VpnReconnectCommand.DefaultReason, string.Empty, forceReconnect: true).ConfigureAwait(false);
                        }
                        else
                        {
                            _logger.Info(CultureInfo.InvariantCulture, "{0}: disconnecting VPN connection since last reconnect was not successful", nameof(this.HandleWirelessConnectionCompleted));
                            await this.ExecuteDisconnect(VpnReconnectCommand.DefaultReason).ConfigureAwait(false);
                        }
                    }
                    else if (this._vpnStateInfo.State == VpnState.Disconnected && (bool)this._turnOffAutoReconnect.Value && (bool)this._wasLastReconnectSuccessful.Value)
                    {
                        // Reached only when the VPN is Disconnected and both flags are true. A
                        // state other than Connected or Disconnected does nothing.
                        _logger.Info(CultureInfo.InvariantCulture, "{0}: reconnecting since VPN was disconnected before the network change", nameof(this.HandleWirelessConnectionCompleted));
                        await this.ExecuteReconnect(VpnReconnectCommand.DefaultReason, string.Empty, forceReconnect: true).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, CultureInfo.InvariantCulture, "{0}: failed to handle the connection completed event", nameof(this.HandleWirelessConnectionCompleted));
                ex.ReportException();
            }
        }

        /// <summary>
        /// Decides from the old and new primary hardware interface indexes, checking the cases in
        /// order. A sleep transition does nothing. A move between two known interfaces while
        /// Connected forces a reconnect, or a disconnect if the last reconnect failed. A known new
        /// interface while Disconnected forces a reconnect when both flags are true. A new index of
        /// Unknown disconnects. Example: old Unknown to new known while Connected matches none of
        /// these cases, and nothing happens.
        /// </summary>
        private async void HandlePrimaryIPv4HardwareNetworkInterfaceChanged(object? sender, PrimaryNetworkInterfaceChangedEventArgs e)
        {
            try
            {
                var oldIndex = e.OldValue;
                var newIndex = e.NewValue;
                var oldType = oldIndex.GetNetworkInterfaceType();
                var newType = newIndex.GetNetworkInterfaceType();

                _logger.Trace(CultureInfo.InvariantCulture, "{0}: Network interface changed, (oldIndex: {1}, oldType: {2} -> newIndex: {3}, newType: {4}. Sleeping: {5})",
                    nameof(this.HandlePrimaryIPv4HardwareNetworkInterfaceChanged), oldIndex, oldType, newIndex, newType, e.Sleeping);

                // Sleeping takes precedence over every other case, including the loss of all
                // interfaces.
                if (e.Sleeping)
                {
                    _logger.Trace(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.HandlePrimaryIPv4HardwareNetworkInterfaceChanged), "Computer going to sleep");
                }
                else if (oldIndex != NetworkInterfaceIndex.Unknown && newIndex != NetworkInterfaceIndex.Unknown && this._vpnStateInfo.State == VpnState.Connected)
                {
                    // assume connection flapped, and attempt to reconnect
                    // if previous reconnect was unsuccessful, do not try to reconnect
                    if ((bool)this._wasLastReconnectSuccessful.Value)
                    {
                        _logger.Info(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.HandlePrimaryIPv4HardwareNetworkInterfaceChanged), "Attempting reconnect");
                        await this.ExecuteReconnect(VpnReconnectCommand.DefaultReason, string.Empty, forceReconnect: true).ConfigureAwait(false);
                    }
                    else
                    {
                        _logger.Info(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.HandlePrimaryIPv4HardwareNetworkInterfaceChanged), "Attempting Disconnect");
                        await this.ExecuteDisconnect(VpnReconnectCommand.DefaultReason).ConfigureAwait(false);
                    }
                }
                else if (newIndex != NetworkInterfaceIndex.Unknown && this._vpnStateInfo.State == VpnState.Disconnected && (bool)this._turnOffAutoReconnect.Value && (bool)this._wasLastReconnectSuccessful.Value)
                {
                    _logger.Info(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.HandlePrimaryIPv4HardwareNetworkInterfaceChanged), "Attempting reconnect with initial status - disconnected");
                    await this.ExecuteReconnect(VpnReconnectCommand.DefaultReason, string.Empty, forceReconnect: true).ConfigureAwait(false);
                }
                else if (newIndex == NetworkInterfaceIndex.Unknown)
                {
                    // This disconnect does not depend on either flag. ExecuteDisconnect still acts
                    // only when the VPN is Connected.
                    _logger.Info(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.HandlePrimaryIPv4HardwareNetworkInterfaceChanged), "All network interfaces removed - disconnecting VPN connection");
                    await this.ExecuteDisconnect(VpnReconnectCommand.DefaultReason).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, CultureInfo.InvariantCulture, "Exception when handling: {0} event", nameof(HandlePrimaryIPv4HardwareNetworkInterfaceChanged));
                ex.ReportException();
            }
        }

        /// <summary>
        /// First waits for the settling check, then reconnects without force. ExecuteReconnect
        /// therefore repeats the same checks inside the breaker, including another one-second
        /// delay.
        /// </summary>
        private async Task CreateReconnectionMonitorAsync()
        {
            // reconnect only if the VPN state settled and auto reconnect is on
            if (await this.SemaphoreWaitVpnStateChangeAsync() && (bool)this._turnOffAutoReconnect.Value)
            {
                await this.ExecuteReconnect(VpnReconnectCommand.DefaultReason, string.Empty);
            }
        }

        /// <summary>
        /// Returns true only when the last reconnect succeeded, the VPN is still Disconnected after
        /// a one-second pause, the network reports a connection, a primary hardware interface is
        /// known, and the internet is reachable now or within five seconds. The first failing
        /// condition returns false and skips the rest. Only the flag check comes before the delay.
        /// </summary>
        private async ValueTask<bool> SemaphoreWaitVpnStateChangeAsync()
        {
            if (!(bool)this._wasLastReconnectSuccessful.Value)
            {
                return false;
            }

            // wait until the network interfaces are settled
            await Task.Delay(_wirelessReconnectDelay).ConfigureAwait(false);

            // Any state other than Disconnected after the pause means there is nothing to
            // reconnect.
            if (this._vpnStateInfo.State != VpnState.Disconnected)
            {
                return false;
            }

            if (!this._networkConnectivityProvider.IsConnected)
            {
                _logger.Warn(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.SemaphoreWaitVpnStateChangeAsync), "Network interface does not exist");
                return false;
            }

            if (this._primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterface == NetworkInterfaceIndex.Unknown)
            {
                _logger.Warn(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.SemaphoreWaitVpnStateChangeAsync), "Primary network interface is not available");
                return false;
            }

            // WaitForInternetConnection is awaited only when the internet is not already reported
            // as connected, so an online machine adds no wait.
            if (!this._networkConnectivityProvider.IsConnectedToInternet
                && !await this._networkConnectivityProvider.WaitForInternetConnection(_internetConnectionAwait))
            {
                _logger.Warn(CultureInfo.InvariantCulture, "{0}: {1}", nameof(this.SemaphoreWaitVpnStateChangeAsync), "Internet is still not connected");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Helper method to wrap reconnect command adding polly policy (circuit breaker) and wrap auto reconnect logic.
        /// Note: <see cref="ExecuteDisconnect"/>.
        /// </summary>
        private async ValueTask ExecuteReconnect(string reason, string reasonDetail, bool forceReconnect = false)
        {
            // The bool from ReconnectAsync becomes the breaker result, so a false return counts
            // toward opening the circuit.
            try
            {
                await this._circuitBreaker
                    .ExecuteAsync(
                        async token =>
                        {
                            // Without force, the settling check runs here. If it fails, true is
                            // returned so that a skipped reconnect is not counted as a failure.
                            if (!forceReconnect && !await this.SemaphoreWaitVpnStateChangeAsync())
                            {
                                return true;
                            }

                            try
                            {
                                // Await to prevent race conditions with vpn control
                                await Task.Delay(_primaryNetworkReconnectDelay, token).ConfigureAwait(false);

                                // The delay before this uses the token that ExecuteAsync passes
                                // in, which is CancellationToken.None here, so that token never
                                // cancels it.
                                return await this._reconnectCommand
                                    .ReconnectAsync(reason, reasonDetail)
                                    .ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                // Cancellation returns true and does not count toward opening the
                                // circuit. Timeouts and other errors return false, and they do
                                // count.
                                _logger.Info(CultureInfo.InvariantCulture, "{0}: Operation cancelled ({1})", nameof(this.ExecuteReconnect), "VPN reconnect");
                                return true;
                            }
                            catch (TimeoutException)
                            {
                                _logger.Warn(CultureInfo.InvariantCulture, "{0}: Authenticating timeout ({1})", nameof(this.ExecuteReconnect), "VPN reconnect");
                                return false;
                            }
                            catch (Exception ex)
                            {
                                _logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Failed ({1})", nameof(this.ExecuteReconnect), "VPN reconnect");
                                return false;
                            }
                        },
                        CancellationToken.None);
            }
            catch (ExecutionRejectedException ere)
            {
                // Thrown while the circuit is open, or while a half-open trial is already running.
                // The reconnect was not attempted, and this is logged only at Trace level.
                _logger.Trace(ere, "{0}: {1}", nameof(this.ExecuteReconnect), "Break state");
            }
            catch (Exception ex)
            {
                // Exceptions thrown outside the inner try, such as from the settling check, pass
                // through the breaker unhandled and are logged here instead of reaching the
                // caller.
                _logger.Error(ex, "{0}: {1}", nameof(this.ExecuteReconnect), "Unhandled");
            }
        }

        /// <summary>
        /// Helper method to wrap disconnect command adding polly policy (circuit breaker) and wrap auto reconnect logic.
        /// </summary>
        private async ValueTask ExecuteDisconnect(string reason)
        {
            // Uses the same breaker as ExecuteReconnect. Failed disconnects count toward opening
            // it, and while it is open, disconnects are rejected as well.
            try
            {
                await this._circuitBreaker
                    .ExecuteAsync(
                        async token =>
                        {
                            // Only a Connected VPN is disconnected. Any other state returns true,
                            // so the no-op counts as a success.
                            if (this._vpnStateInfo.State != VpnState.Connected)
                            {
                                return true;
                            }

                            try
                            {
                                // Sent with the AutomaticDisconnect flag, the given reason and an
                                // empty detail string.
                                await this._disconnectCommand
                                    .DisconnectAsync(reason, string.Empty, VpnDisconnectFlags.AutomaticDisconnect)
                                    .ConfigureAwait(false);
                                return true;
                            }
                            catch (OperationCanceledException)
                            {
                                _logger.Info(CultureInfo.InvariantCulture, "{0}: Operation cancelled ({1})", nameof(this.ExecuteDisconnect), "VPN disconnect");
                                return true;
                            }
                            catch (TimeoutException)
                            {
                                _logger.Warn(CultureInfo.InvariantCulture, "{0}: Authenticating timeout ({1})", nameof(this.ExecuteDisconnect), "VPN disconnect");
                                // A timeout returns false, as does any other failure below, and
                                // each counts as a breaker failure.
                                return false;
                            }
                            catch (Exception ex)
                            {
                                _logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Failed ({1})", nameof(this.ExecuteDisconnect), "VPN disconnect");
                                return false;
                            }
                        },
                        CancellationToken.None);
            }
            catch (ExecutionRejectedException ere)
            {
                // The circuit is open, so the disconnect was not attempted; this is logged only at
                // Trace level.
                _logger.Trace(ere, "{0}: {1}", nameof(this.ExecuteDisconnect), "Break state");
            }
            catch (Exception ex)
            {
                // Any exception not handled by the breaker is logged here rather than rethrown, so
                // the calling handler continues normally.
                _logger.Error(ex, "{0}: {1}", nameof(this.ExecuteDisconnect), "Unhandled");
            }
        }
    }
}
