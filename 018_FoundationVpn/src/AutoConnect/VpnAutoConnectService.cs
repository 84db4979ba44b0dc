/*
 * Starts the VPN automatically when the machine joins a network while the VPN is disconnected and
 * auto-connect is enabled. Two event sources feed it: a finished wireless connection and a change
 * of the primary IPv4 hardware interface. Each handler checks the VPN state and the matching
 * auto-connect setting, then calls ExecuteConnect. ExecuteConnect waits briefly and asks the
 * reconnect command to reconnect, inside a circuit breaker that both handlers share. Initialize
 * subscribes the handlers and Dispose removes them, so no auto-connect happens before Initialize
 * runs.
 */
using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Diagnostics;
using Foundation.Common.Networking;
using Foundation.Common.Networking.Wireless;
using Foundation.Composition;
using Foundation.Networking;
using Foundation.Networking.Wireless;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.Commands;
using Foundation.Vpn.Common;
using NLog;
using Polly;
using Polly.CircuitBreaker;

namespace Foundation.Vpn.AutoConnect
{
    internal sealed class VpnAutoConnectService : IContainerScopeService, IDisposable
    {
        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// How long the breaker stays open after it trips; during this time the policy rejects
        /// calls without running the reconnect.
        /// </summary>
        private static readonly TimeSpan CircuitBreakerDuration = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Every attempt waits this long before the reconnect command runs.
        /// </summary>
        private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Shared by both handlers, so failed attempts after Wi-Fi events and after interface
        /// changes add up to the same count.
        /// </summary>
        private readonly AsyncCircuitBreakerPolicy<bool> _reconnectRetryPolicy;
        private readonly IAutoConfigurationEvents _autoConfigurationEvents;
        private readonly IPrimaryNetworkInterfaceProvider _primaryNetworkInterfaceProvider;
        private readonly INetworkSecurityService _networkSecurityService;
        private readonly IAutoConnectPropertiesProvider _autoConnectPropertiesProvider;
        private readonly IVpnStateInfo _vpnStateInfo;
        private readonly IVpnReconnectCommand _vpnReconnectCommand;

        public VpnAutoConnectService(
            [NotNull] IAutoConfigurationEvents autoConfigurationEvents,
            [NotNull] IPrimaryNetworkInterfaceProvider primaryNetworkInterfaceProvider,
            [NotNull] INetworkSecurityService networkSecurityService,
            [NotNull] IAutoConnectPropertiesProvider autoConnectPropertiesProvider,
            [NotNull] IVpnStateInfo vpnStateInfo,
            [NotNull] IVpnReconnectCommand vpnReconnectCommand)
        {
            _autoConfigurationEvents = Check.NotNull(autoConfigurationEvents, nameof(autoConfigurationEvents));
            _primaryNetworkInterfaceProvider = Check.NotNull(primaryNetworkInterfaceProvider, nameof(primaryNetworkInterfaceProvider));
            _networkSecurityService = Check.NotNull(networkSecurityService, nameof(networkSecurityService));
            _autoConnectPropertiesProvider = Check.NotNull(autoConnectPropertiesProvider, nameof(autoConnectPropertiesProvider));
            _vpnStateInfo = Check.NotNull(vpnStateInfo, nameof(vpnStateInfo));
            _vpnReconnectCommand = Check.NotNull(vpnReconnectCommand, nameof(vpnReconnectCommand));

            // A result of false counts as a failure. Exceptions are never handled here, because
            // the delegate in ExecuteConnect turns each one into a bool. After three failures in a
            // row the circuit opens for five minutes and the break is logged. For example, three
            // reconnects returning false make a fourth call within five minutes throw a
            // BrokenCircuitException. After that, one trial call runs, and another false reopens
            // the circuit. The reset callback does nothing.
            _reconnectRetryPolicy = Policy
                .HandleResult<bool>(result => !result)
                .CircuitBreakerAsync(
                    3,
                    CircuitBreakerDuration,
                    (_, e) => Log.Trace(CultureInfo.InvariantCulture, @"VPN service unavailable. Circuit breaker will reset after {0}.", e),
                    () => {});
        }

        private IAutoConfigurationEvents AutoConfigurationEvents => _autoConfigurationEvents;
        private IPrimaryNetworkInterfaceProvider PrimaryNetworkInterfaceProvider => _primaryNetworkInterfaceProvider;
        private INetworkSecurityService NetworkSecurityService => _networkSecurityService;
        private IAutoConnectPropertiesProvider AutoConnectPropertiesProvider => _autoConnectPropertiesProvider;
        private IVpnStateInfo VpnStateInfo => _vpnStateInfo;
        private IVpnReconnectCommand VpnReconnectCommand => _vpnReconnectCommand;

        /// <summary>
        /// Each call adds the handlers again, so calling it twice makes each event start two
        /// connect attempts.
        /// </summary>
        public void Initialize()
        {
            AutoConfigurationEvents.ConnectionCompleted += HandleWirelessConnectionCompleted;
            PrimaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterfaceChanged += HandlePrimaryIPv4HardwareNetworkInterfaceChanged;
        }

        /// <summary>
        /// Removing a handler that was never added does nothing, so Dispose without Initialize has
        /// no effect.
        /// </summary>
        public void Dispose()
        {
            AutoConfigurationEvents.ConnectionCompleted -= HandleWirelessConnectionCompleted;
            PrimaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterfaceChanged -= HandlePrimaryIPv4HardwareNetworkInterfaceChanged;
        }

        /// <summary>
        /// Because this is async void, the event source cannot observe its exceptions. The whole
        /// body therefore sits in a try block that logs and reports any failure.
        /// </summary>
        private async void HandleWirelessConnectionCompleted(object sender, ValueEventArgs<Foundation.Common.Networking.Wireless.Notification.AutoConfiguration.ConnectionCompletedNotification> e)
        {
            try
            {
                Log.Trace(CultureInfo.InvariantCulture, @"VPN auto-connect {0} SSID {1} reason {2}", nameof(HandleWirelessConnectionCompleted), "<ssid>", e.Value.Details.ReasonCode);

                // Only a successful wireless connection goes further; every other reason code ends
                // the handler quietly.
                if (e.Value.Details.ReasonCode != WlanReasonCode.Success)
                {
                    return;
                }

                Log.Info(CultureInfo.InvariantCulture, @"VPN auto-connect {0} SSID {1} connected.", nameof(HandleWirelessConnectionCompleted), e.Value.Details.Ssid);

                // Nothing happens unless the VPN is fully disconnected and auto-connect is
                // enabled; any other state leaves the VPN alone.
                if (VpnStateInfo.State == VpnState.Disconnected && AutoConnectPropertiesProvider.IsEnabled)
                {
                    // Safety is judged from the interface GUID, read through the WlanNotification
                    // base type of the notification.
                    var isSafe = NetworkSecurityService.IsWirelessNetworkSafe(((Foundation.Common.Networking.Wireless.Notification.WlanNotification)e.Value).InterfaceGuid);
                    // At most one of the two flags can be true, since isSafe picks which setting
                    // applies. For example, on an unsafe network with TurnOnForUnsafeHotspots on,
                    // only connectUnsafe is true. If the matching setting is off, no connect
                    // happens.
                    var connectSafe = isSafe && AutoConnectPropertiesProvider.TurnOnForSafeHotspots;
                    var connectUnsafe = !isSafe && AutoConnectPropertiesProvider.TurnOnForUnsafeHotspots;

                    if (connectSafe)
                    {
                        Log.Info(CultureInfo.InvariantCulture, @"VPN auto-connect {0} connected (safe), reconnecting", nameof(HandleWirelessConnectionCompleted));
                        await ExecuteConnect("Auto-Connect", "Wi-Fi (safe)").ConfigureAwait(false);
                    }
                    else if (connectUnsafe)
                    {
                        Log.Info(CultureInfo.InvariantCulture, @"VPN auto-connect {0} connected (unsafe), reconnecting", nameof(HandleWirelessConnectionCompleted));
                        await ExecuteConnect("Auto-Connect", "Wi-Fi (unsafe)").ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, CultureInfo.InvariantCulture, @"VPN auto-connect {0} failed.", nameof(HandleWirelessConnectionCompleted));
                ExceptionPolicy.ReportException(ex);
            }
        }

        /// <summary>
        /// This is async void like the wireless handler, so it catches and reports its own
        /// exceptions.
        /// </summary>
        private async void HandlePrimaryIPv4HardwareNetworkInterfaceChanged(
            object sender,
            PrimaryNetworkInterfaceChangedEventArgs e)
        {
            try
            {
                var oldValue = e.OldValue;
                var newValue = e.NewValue;

                var oldInterfaceType = oldValue.GetNetworkInterfaceType();
                var newInterfaceType = newValue.GetNetworkInterfaceType();

                Log.Trace(
                    CultureInfo.InvariantCulture,
                    @"VPN auto-connect {0} Old: {1} ({2}) New: {3} ({4})",
                    nameof(HandlePrimaryIPv4HardwareNetworkInterfaceChanged),
                    oldValue,
                    oldInterfaceType,
                    newValue,
                    newInterfaceType);

                // Unknown means there is no primary interface, so there is nothing to connect
                // over. Wireless interfaces are left to HandleWirelessConnectionCompleted, which
                // decides using hotspot safety. Every other interface type connects only if the
                // VPN is disconnected and both auto-connect and TurnOnForOtherNetworks are on.
                if (newValue != NetworkInterfaceIndex.Unknown
                    && newInterfaceType != NetworkInterfaceType.Wireless80211
                    && VpnStateInfo.State == VpnState.Disconnected
                    && AutoConnectPropertiesProvider.IsEnabled
                    && AutoConnectPropertiesProvider.TurnOnForOtherNetworks)
                {
                    Log.Info(CultureInfo.InvariantCulture, @"VPN auto-connect {0} connecting vpn", nameof(HandlePrimaryIPv4HardwareNetworkInterfaceChanged));
                    await ExecuteConnect("Auto-Connect", "Network Change").ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, CultureInfo.InvariantCulture, @"VPN auto-connect {0} failed.", nameof(HandlePrimaryIPv4HardwareNetworkInterfaceChanged));
                ExceptionPolicy.ReportException(ex);
            }
        }


        private async ValueTask ExecuteConnect(string reason, string reasonDetail)
        {
            try
            {
                // The default token is passed, so the policy never cancels the delay from here.
                await _reconnectRetryPolicy.ExecuteAsync(
                    async token =>
                    {
                        try
                        {
                            await Task.Delay(ReconnectDelay, token).ConfigureAwait(false);

                            // The command's bool result goes straight to the policy, where false
                            // counts toward opening the circuit.
                            var result = await VpnReconnectCommand.ReconnectAsync(reason, reasonDetail).ConfigureAwait(false);

                            return result;
                        }
                        catch (OperationCanceledException)
                        {
                            // A cancellation returns true, so it does not count as a failure for
                            // the breaker.
                            Log.Info(CultureInfo.InvariantCulture, @"VPN connection for {0}, {1} was canceled", nameof(ExecuteConnect), "auto-connect");

                            return true;
                        }
                        catch (TimeoutException)
                        {
                            // A timeout returns false and counts toward the three failures that
                            // open the circuit.
                            Log.Warn(CultureInfo.InvariantCulture, @"VPN connection for {0}, {1} timed out", nameof(ExecuteConnect), "auto-connect");

                            return false;
                        }
                        catch(Exception ex)
                        {
                            // Any other exception is also turned into a false result, so the
                            // policy only ever sees bools.
                            Log.Error(ex, CultureInfo.InvariantCulture, @"VPN connection for {0}, {1} failed", nameof(ExecuteConnect), "auto-connect");

                            return false;
                        }
                    }, default).ConfigureAwait(false);
            }
            catch (ExecutionRejectedException ex)
            {
                // Rejection is expected while the circuit is open, so it is logged only at trace
                // level and the attempt is dropped.
                Log.Trace(ex, @"VPN reconnect {0} failed:", nameof(ExecuteConnect));
            }
            catch (Exception ex)
            {
                // Other errors are logged and swallowed, so the callers' catch blocks rarely see
                // connect failures.
                Log.Error(ex, @"VPN reconnect {0} failed:", nameof(ExecuteConnect));
            }
        }
    }
}
