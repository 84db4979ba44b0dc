/*
 * Turns a broken VPN session into an UnexpectedDisconnect auto-connect trigger, but only once the
 * network looks usable. Initialize subscribes to the session's ConnectionBroken event and Cleanup
 * unsubscribes, so the handler runs only between those calls. The handler waits a short fixed
 * delay, then checks general connectivity and a known primary IPv4 hardware interface. It then
 * waits a bounded time for internet access before raising TriggerAutoConnectDisconnect. Each
 * failed check logs a warning and drops the event without retrying.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Diagnostics;
using Foundation.Common.Networking;
using Foundation.Networking;
using NLog;

namespace Foundation.Vpn.Auto.Triggers
{
    internal sealed class UnexpectedConnectionBrakeDisconnectTrigger : IVpnAutoConnectDisconnectTrigger
    {
        private static readonly ILogger Logger;

        private static readonly TimeSpan HackDelay;

        private static readonly TimeSpan NetworkOutageWaitTimeout;

        private readonly IVpnSessionEvents vpnSessionEvents;

        private readonly INetworkConnectivityProvider networkConnectivityProvider;

        private readonly IPrimaryNetworkInterfaceProvider primaryNetworkInterfaceProvider;

        public UnexpectedConnectionBrakeDisconnectTrigger(IVpnSessionEvents vpnSessionEvents, INetworkConnectivityProvider networkConnectivityProvider, IPrimaryNetworkInterfaceProvider primaryNetworkInterfaceProvider)
        {
            this.vpnSessionEvents = vpnSessionEvents.NotNull("vpnSessionEvents");
            this.networkConnectivityProvider = networkConnectivityProvider.NotNull("networkConnectivityProvider");
            this.primaryNetworkInterfaceProvider = primaryNetworkInterfaceProvider.NotNull("primaryNetworkInterfaceProvider");
        }

        public event EventHandler<TriggerConnectDisconnectEventArgs> TriggerAutoConnectDisconnect;

        public void Initialize()
        {
            vpnSessionEvents.ConnectionBroken += VpnSessionOnConnectionBroken;
        }

        public void Cleanup()
        {
            vpnSessionEvents.ConnectionBroken -= VpnSessionOnConnectionBroken;
        }

        /// <summary>
        /// As an async void handler, it has no caller that can observe a failure, so all work stays
        /// inside the try block, where errors are logged and reported instead of escaping.
        /// </summary>
        private async void VpnSessionOnConnectionBroken(object sender, EventArgs e)
        {
            try
            {
                // ConfigureAwait(false) lets the checks and the event raise continue on a
                // thread-pool thread, so subscribers cannot assume the original context.
                await Task.Delay(HackDelay).ConfigureAwait(false);

                if (!networkConnectivityProvider.IsConnected)
                {
                    Logger.Warn(CultureInfo.InvariantCulture, "Skipping reconnect: {0}", "Unexpected broken without usable internet connection");
                    return;
                }

                if (primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterface == NetworkInterfaceIndex.Unknown)
                {
                    Logger.Warn(CultureInfo.InvariantCulture, "Skipping reconnect: {0}", "Unexpected broken without valid network interface");
                    return;
                }

                // Skips the wait when internet access is already present; otherwise it waits up to
                // five seconds, so with the one-second delay a break is reported at most about six
                // seconds later, not counting check time.
                if (!networkConnectivityProvider.IsConnectedToInternet && !await networkConnectivityProvider.WaitForInternetConnection(NetworkOutageWaitTimeout))
                {
                    Logger.Warn(CultureInfo.InvariantCulture, "Skipping reconnect: {0}", "Unexpected broken (no internet access)");
                    return;
                }

                // The null-conditional invoke skips the raise when nothing is subscribed.
                TriggerAutoConnectDisconnect?.Invoke(this, new TriggerConnectDisconnectEventArgs(VpnAutoConnectDisconnectTriggerSource.UnexpectedDisconnect));
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to handle unexpected connection break");
                ExceptionPolicy.ReportException(ex);
            }
        }

        /// <summary>
        /// Sets the one-second settle delay and the five-second internet wait used by the handler.
        /// </summary>
        static UnexpectedConnectionBrakeDisconnectTrigger()
        {
            Logger = LogManager.GetCurrentClassLogger();
            HackDelay = TimeSpan.FromSeconds(1.0);
            NetworkOutageWaitTimeout = TimeSpan.FromSeconds(5.0);
        }
    }
}
