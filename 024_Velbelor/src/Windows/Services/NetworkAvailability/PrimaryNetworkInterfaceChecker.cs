/*
 * Decides whether the network is usable by asking the routing table which interface would carry
 * IPv4 traffic to a fixed public address, and checking that this interface is up, not loopback and
 * IPv4-capable. `IsNetworkAvailable` runs that check on every read.
 * `WaitForPrimaryNetworkInterface` polls it every three seconds under a timeout combined with the
 * caller's token. It reports success only after an extra settling delay.
 */
using Foundation.Common.Networking;
using NLog;
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.NetworkAvailability
{
    sealed class PrimaryNetworkInterfaceChecker : INetworkAvailabilityChecker
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used for the first delay, the polling interval and the final settling delay, so a
        /// successful wait lasts at least six seconds.
        /// </summary>
        private static readonly TimeSpan WaitForAvailabilityCountdown = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Only used as a routing lookup target to find the outbound interface; nothing is sent to
        /// it here.
        /// </summary>
        private static readonly IPAddress OutboundCloudflareDnsServerAddress = IPAddress.Parse("1.1.1.1");

        public bool IsNetworkAvailable
        {
            get { return AnyNetworkInterfaceIsOperational(); }
        }

        /// <summary>
        /// Returns false when the timeout or the caller's token fires at any point, including
        /// during the final delay. The canceled `Task.Delay` throws `TaskCanceledException`, which
        /// the `OperationCanceledException` catch handles. The timeout starts counting when the
        /// first `CancellationTokenSource` is created.
        /// </summary>
        public async Task<bool> WaitForPrimaryNetworkInterface(TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            using (CancellationTokenSource timeoutTokenSource = new CancellationTokenSource(timeout))
            using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(timeoutTokenSource.Token, cancellationToken))
            try
            {
                await Task.Delay(WaitForAvailabilityCountdown, linkedTokenSource.Token);
                linkedTokenSource.Token.ThrowIfCancellationRequested();

                while (IsNetworkAvailable == false)
                {
                    await Task.Delay(WaitForAvailabilityCountdown, linkedTokenSource.Token);
                    linkedTokenSource.Token.ThrowIfCancellationRequested();
                }

                // Gives the interface time to settle after it first reports ready. Cancellation
                // here still yields false.
                await Task.Delay(WaitForAvailabilityCountdown, linkedTokenSource.Token);

                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }

        /// <summary>
        /// Despite the name, this returns true only for the single interface the route lookup
        /// picks, not for any interface that is up.
        /// </summary>
        private static bool AnyNetworkInterfaceIsOperational()
        {
            try
            {
                // Done once per call, before enumerating interfaces, so every interface is
                // compared against the same lookup result.
                NetworkInterfaceIndex probeDestinationInterfaceIndex = RoutingTable.GetBestInterfaceForAddress(OutboundCloudflareDnsServerAddress);
                foreach (NetworkInterface iface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (iface.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    if (iface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    {
                        continue;
                    }

                    if (!iface.Supports(NetworkInterfaceComponent.IPv4))
                    {
                        continue;
                    }

                    // Compares the interface's IPv4 index with the routing index. A match means
                    // this adapter carries outbound traffic.
                    NetworkInterfaceIndex currentInterfaceIndex = (NetworkInterfaceIndex)iface.GetIPProperties().GetIPv4Properties().Index;
                    if (currentInterfaceIndex == probeDestinationInterfaceIndex)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Lookup or enumeration failures count as "not available", so a waiting caller
                // keeps polling instead of failing.
                Logger.Error(ex, "Unable to determine primary network interface.");
                return false;
            }
        }
    }
}
