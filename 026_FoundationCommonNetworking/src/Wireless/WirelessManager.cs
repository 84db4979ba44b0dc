/*
 * Classifies a connected network on a thread-pool task. The network's adapter id is matched
 * against the system's network interfaces to find the adapter type, and only 802.11 adapters then
 * get the native safety check. A static logger, set up in the static constructor, records a
 * missing adapter as a warning and any failure as an error. Failures never reach the caller; the
 * task completes with null instead.
 */
#define CODE_ANALYSIS

namespace Foundation.Common.Networking.Wireless
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Interop;
    using NLog;

    /// <summary>
    ///     Used to fetch wireless metadata about a connected network
    /// </summary>
    public sealed class WirelessManager
    {
        private static readonly ILogger Logger;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static NetworkInterfaceType GetAdapterNetworkType(Guid adapterId)
        {
            // Return the type of the network adapter
            var networkAdapter =
                NetworkInterface.GetAllNetworkInterfaces()
                    .FirstOrDefault(x => string.Equals(x.Id, adapterId.ToString(), StringComparison.OrdinalIgnoreCase));

            // No interface matched the id, so Unknown is returned, which GetWirelessMetadata
            // treats as not Wi-Fi with safety NotApplicable.
            if (networkAdapter is null)
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Unable to find network adapter type for: {0}", adapterId);
                return NetworkInterfaceType.Unknown;
            }

            return networkAdapter.NetworkInterfaceType;
        }

        /// <summary>
        /// These SuppressMessage attributes only take effect because CODE_ANALYSIS is defined at
        /// the top of the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1822:MarkMembersAsStatic")]
        public Task<WirelessMetadata> GetWirelessMetadata(ConnectedNetwork network)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Extract adapter information
                    var adapterType = GetAdapterNetworkType(network.AdapterId);
                    return new WirelessMetadata
                    {
                        IsWifi = adapterType == NetworkInterfaceType.Wireless80211,
                        SafetyLevel = adapterType == NetworkInterfaceType.Wireless80211
                            ? (UnsafeNativeMethods.IsWirelessNetworkSafe(network.AdapterId)
                                ? WirelessSafetyLevel.Safe
                                : WirelessSafetyLevel.Unsafe)
                            : WirelessSafetyLevel.NotApplicable
                    };
                }
                catch (Exception x)
                {
                    Logger.Error(x, "Can't extract wifi metadata");
                    // Callers must check the task result for null, since errors are logged here
                    // rather than rethrown.
                    return null;
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static WirelessManager()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }
    }
}
