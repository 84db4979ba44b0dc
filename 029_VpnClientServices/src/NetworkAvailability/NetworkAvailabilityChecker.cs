/*
 * Decides whether the network is usable by asking the routing table which interface it would use
 * for a fixed public IPv4 address. It then checks that such an interface is up, is not loopback
 * and supports IPv4. WaitForPrimaryNetworkInterface polls that check every 3 s until it passes,
 * waits a further 3 s, and returns true. A timeout or cancellation ends the wait with false
 * instead of an exception.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common.Networking;
using NLog;

namespace Velbelor.Windows.Services.NetworkAvailability
{
    internal sealed class NetworkAvailabilityChecker : INetworkAvailabilityChecker
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private static readonly TimeSpan NetworkAdapterDiscoveryDelay = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Serves only as the destination passed to the routing-table lookup below.
        /// </summary>
        private static readonly IPAddress TestAddress = IPAddress.Parse("8.8.8.8");

        public bool IsNetworkAvailable => IsPrimaryNetworkInterfaceAvailable();

        public async Task<bool> WaitForPrimaryNetworkInterface(
            TimeSpan timeout,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // The linked token cancels on whichever comes first, the timeout or the caller's
                // token.
                using (var timeoutSource = new CancellationTokenSource(timeout))
                using (var linkedSource = CancellationTokenSource.CreateLinkedTokenSource(
                    timeoutSource.Token,
                    cancellationToken))
                {
                    // The loop waits before its first check, so even when the network is already
                    // up the call takes about 6 s. A 30 s timeout allows roughly ten checks.
                    do
                    {
                        await Task.Delay(NetworkAdapterDiscoveryDelay, linkedSource.Token)
                            .ConfigureAwait(true);

                        // Checked after each delay so that cancellation arriving between the delay
                        // and the check still ends the wait.
                        linkedSource.Token.ThrowIfCancellationRequested();
                    }
                    while (!IsNetworkAvailable);

                    // An extra settling delay; cancellation during it returns false even though
                    // the interface was found.
                    await Task.Delay(NetworkAdapterDiscoveryDelay, linkedSource.Token)
                        .ConfigureAwait(true);

                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                // Timeout and caller cancellation are not told apart; both give false.
                return false;
            }
        }

        private static bool IsPrimaryNetworkInterfaceAvailable()
        {
            try
            {
                NetworkInterfaceIndex primaryInterfaceIndex = RoutingTable.GetBestInterfaceForAddress(TestAddress);

                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Only interfaces that are up, not loopback and IPv4-capable count, and their
                    // IPv4 index must equal the routing table's choice.
                    if (networkInterface.OperationalStatus == OperationalStatus.Up
                        && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
                        && networkInterface.Supports(NetworkInterfaceComponent.IPv4)
                        && (NetworkInterfaceIndex)networkInterface.GetIPProperties().GetIPv4Properties().Index
                            == primaryInterfaceIndex)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any failure while querying interfaces counts as no network.
                Logger.Error(ex, "Unable to determine primary network interface");
                return false;
            }
        }
    }
}
