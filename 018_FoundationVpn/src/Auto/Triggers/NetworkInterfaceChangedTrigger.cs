/*
 * Turns network changes into VPN auto connect/disconnect trigger events from two inputs: wireless
 * auto-configuration ConnectionCompleted notifications, and changes of the primary IPv4 hardware
 * interface. Wireless connections are reported only by the connection-completed handler, which
 * asks the network security service to classify the network as safe or unsafe. Other interface
 * changes are reported as connected, reconnected or invalid. Initialize subscribes to both inputs
 * and Cleanup detaches them. Each handler logs and reports its own exceptions so they do not reach
 * the event source.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Diagnostics;
using Foundation.Common.Networking;
using Foundation.Common.Networking.Wireless;
using Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;
using Foundation.Networking;
using Foundation.Networking.Wireless;
using NLog;
using System;
using System.Globalization;
using System.Net.NetworkInformation;

namespace Foundation.Vpn.Auto.Triggers
{
    internal sealed class NetworkInterfaceChangedTrigger : IVpnAutoConnectDisconnectTrigger
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IAutoConfigurationEvents autoConfigurationEvents;
        private readonly IPrimaryNetworkInterfaceProvider primaryNetworkInterfaceProvider;
        private readonly INetworkSecurityService networkSecurityService;

        public event EventHandler<TriggerConnectDisconnectEventArgs> TriggerAutoConnectDisconnect;

        public NetworkInterfaceChangedTrigger(IAutoConfigurationEvents autoConfigurationEvents, IPrimaryNetworkInterfaceProvider primaryNetworkInterfaceProvider, INetworkSecurityService networkSecurityService)
        {
            this.autoConfigurationEvents = Check.NotNull(autoConfigurationEvents, nameof(autoConfigurationEvents));
            this.primaryNetworkInterfaceProvider = Check.NotNull(primaryNetworkInterfaceProvider, nameof(primaryNetworkInterfaceProvider));
            this.networkSecurityService = Check.NotNull(networkSecurityService, nameof(networkSecurityService));
        }

        public void Initialize()
        {
            autoConfigurationEvents.ConnectionCompleted += HandleWirelessConnectionCompleted;
            primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterfaceChanged += HandlePrimaryIPv4HardwareNetworkInterfaceChanged;
        }

        public void Cleanup()
        {
            autoConfigurationEvents.ConnectionCompleted -= HandleWirelessConnectionCompleted;
            primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterfaceChanged -= HandlePrimaryIPv4HardwareNetworkInterfaceChanged;
        }

        private void HandleWirelessConnectionCompleted(object sender, ValueEventArgs<ConnectionCompletedNotification> e)
        {
            try
            {
                // The reason code is read first so that it is logged even for notifications that
                // are dropped later.
                var reasonCode = e.Value.Details.ReasonCode;

                Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(HandleWirelessConnectionCompleted)} - Notification received. (Reason: {reasonCode})");

                // A GUID that cannot be mapped to an interface index is logged as a warning and
                // ignored.
                if (!NetworkInterfaceIndexExtensions.TryCreateFromGuid(e.Value.InterfaceGuid, out var networkInterfaceIndex))
                {
                    Logger.Warn(CultureInfo.InvariantCulture, $"{nameof(HandleWirelessConnectionCompleted)} - No NetworkInterfaceIndex for GUID {e.Value.InterfaceGuid}");
                    return;
                }

                // The notification is skipped only when a primary interface is known and it is a
                // different one. For example, with primary index 5, a notification for index 7 is
                // ignored; with primary Unknown, the same notification continues.
                if (networkInterfaceIndex != primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterface &&
                    primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterface != NetworkInterfaceIndex.Unknown)
                {
                    Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(HandleWirelessConnectionCompleted)} - No need to notify, since primary IPv4 hardware interface already connected: {networkInterfaceIndex}");
                    return;
                }

                // Failed or otherwise unsuccessful connection attempts end here without any event.
                if (reasonCode != WlanReasonCode.Success)
                {
                    return;
                }

                Logger.Info(CultureInfo.InvariantCulture, $"{nameof(HandleWirelessConnectionCompleted)} - Notification received, SSID \"{e.Value.Details.Ssid}\" connected.");
                // Safety is decided per interface GUID and selects SafeWifiConnected or
                // UnsafeWifiConnected as the source.
                var isTrusted = networkSecurityService.IsWirelessNetworkSafe(e.Value.InterfaceGuid);
                TriggerAutoConnectDisconnect?.Invoke(this, isTrusted
                    ? new TriggerConnectDisconnectEventArgs(VpnAutoConnectDisconnectTriggerSource.SafeWifiConnected)
                    : new TriggerConnectDisconnectEventArgs(VpnAutoConnectDisconnectTriggerSource.UnsafeWifiConnected));
            }
            catch (Exception exception)
            {
                // The exception is swallowed after logging and reporting, so a faulty notification
                // raises no trigger.
                Logger.Error(exception, CultureInfo.InvariantCulture, $"{nameof(HandleWirelessConnectionCompleted)} - Error handling wireless connection completed event.");
                ExceptionPolicy.ReportException(exception);
            }
        }

        private void HandlePrimaryIPv4HardwareNetworkInterfaceChanged(object sender, PrimaryNetworkInterfaceChangedEventArgs e)
        {
            try
            {
                var oldNetworkInterfaceIndex = e.OldValue;
                var newNetworkInterfaceIndex = e.NewValue;
                // Both types are computed before the sleep check because they are needed for the
                // log line, and the new type is needed for the wireless check.
                var oldNetworkInterfaceType = oldNetworkInterfaceIndex.GetNetworkInterfaceType();
                var newNetworkInterfaceType = newNetworkInterfaceIndex.GetNetworkInterfaceType();
                Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(HandlePrimaryIPv4HardwareNetworkInterfaceChanged)} - Primary IPv4 hardware network interface has been changed (Old: {oldNetworkInterfaceIndex} ({oldNetworkInterfaceType}), New: {newNetworkInterfaceIndex} ({newNetworkInterfaceType}), Sleeping: {e.Sleeping})");

                // Interface changes reported while the system is sleeping raise no trigger at all.
                if (e.Sleeping)
                {
                    Logger.Trace(CultureInfo.InvariantCulture, $"{nameof(HandlePrimaryIPv4HardwareNetworkInterfaceChanged)} - Ignoring event due to system sleeping.");
                    return;
                }

                // Unknown stands for "no primary interface", so these flags show whether a primary
                // interface existed before and after the change.
                var wasConnected = oldNetworkInterfaceIndex != NetworkInterfaceIndex.Unknown;
                var nowConnected = newNetworkInterfaceIndex != NetworkInterfaceIndex.Unknown;

                // This returns even when the old interface was wired, so a switch from wired to
                // wireless is reported only through the connection-completed handler.
                if (newNetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    // connection notification handled directly by HandleWirelessConnectionCompleted()
                    // preventing any race conditions related to wireless connection security evaluation
                    return;
                }

                // Traced: old Unknown and new wired gives OtherNetworkInterfaceConnected; an old
                // interface that was not Unknown and a new wired one gives
                // OtherNetworkInterfaceReconnected.
                if (nowConnected)
                {
                    TriggerAutoConnectDisconnect?.Invoke(this,
                        wasConnected
                            ? new TriggerConnectDisconnectEventArgs(VpnAutoConnectDisconnectTriggerSource.OtherNetworkInterfaceReconnected)
                            : new TriggerConnectDisconnectEventArgs(VpnAutoConnectDisconnectTriggerSource.OtherNetworkInterfaceConnected));
                }
                else
                {
                    // Losing the primary interface, whatever the old one was, is reported as
                    // InvalidNetworkConnected.
                    TriggerAutoConnectDisconnect?.Invoke(this,
                        new TriggerConnectDisconnectEventArgs(VpnAutoConnectDisconnectTriggerSource.InvalidNetworkConnected));
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception, CultureInfo.InvariantCulture, $"{nameof(HandlePrimaryIPv4HardwareNetworkInterfaceChanged)} - Error handling primary network interface changed event.");
                ExceptionPolicy.ReportException(exception);
            }
        }
    }
}
