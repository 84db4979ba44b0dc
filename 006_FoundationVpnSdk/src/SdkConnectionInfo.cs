using System;
using System.Linq;
using System.Net.NetworkInformation;
using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;
using JetBrains.Annotations;
using UnifiedSDK.Core.Model.EventArgs;

namespace Foundation.Vpn.Sdk
{
    /// <inheritdoc cref="IVpnConnectionInfo" />
    internal sealed class SdkConnectionInfo : IVpnConnectionInfo, IDisposable
    {
        private readonly ISdkInstance _sdkInstance;

        /// <summary>
        /// Not readonly because OnTrafficChanged overwrites it on every event; until the first
        /// event arrives it holds default(VpnConnectionCounters).
        /// </summary>
        private VpnConnectionCounters _counters;

        private readonly Guid _sessionId;
        private readonly Guid _attemptId;
        private readonly VpnLocation _virtualLocation;
        private readonly NetworkInterfaceIndex _primaryNetworkAdapterId;
        private readonly NetworkInterfaceIndex _virtualNetworkAdapterId;
        private readonly System.Net.IPEndPoint _serverEndPoint;

        /// <summary>
        /// Create instance of <see cref="SdkConnectionInfo"/>.
        /// </summary>
        /// <param name="sdkInstance">Instance of <see cref="ISdkInstance"/>.</param>
        /// <param name="networkInterfaceCatalog">Instance of <see cref="INetworkInterfaceCatalog"/>.</param>
        /// <param name="attemptInfo">Instance of <see cref="IVpnConnectionAttemptInfo"/>.</param>
        /// <param name="configuration">Instance of <see cref="ISdkConnectionConfiguration"/>.</param>
        public SdkConnectionInfo([NotNull] ISdkInstance sdkInstance, [NotNull] INetworkInterfaceCatalog networkInterfaceCatalog, IVpnConnectionAttemptInfo attemptInfo, ISdkConnectionConfiguration configuration)
        {
            Check.NotNull(sdkInstance, "sdkInstance");
            Check.NotNull(networkInterfaceCatalog, "networkInterfaceCatalog");
            Check.NotNull(attemptInfo, "attemptInfo");

            _sessionId = Guid.Empty;
            _attemptId = attemptInfo.Properties.ConnectionAttemptId;
            _serverEndPoint = new System.Net.IPEndPoint(0L, 0);
            _virtualLocation = attemptInfo.Options.VirtualLocation;

            _sdkInstance = sdkInstance;

            // Materialised once here; it is used only to look up the adapter named "wintun".
            var allNetworks = networkInterfaceCatalog.GetAllNetworkInterfaces().ToArray();

            // If configuration has no primary interface, or its index can't be read, GetNetworkId
            // returns null and the id falls back to NetworkInterfaceIndex.Loopback.
            _primaryNetworkAdapterId = (NetworkInterfaceIndex)(GetNetworkId(configuration.PrimaryNetworkInterface) ?? (int)NetworkInterfaceIndex.Loopback);
            // Takes the first interface whose Name equals "wintun" exactly, using case-sensitive
            // string equality; when none matches, the id is NetworkInterfaceIndex.Unknown.
            _virtualNetworkAdapterId = (NetworkInterfaceIndex)(GetNetworkId(allNetworks.FirstOrDefault(x => x.Name == "wintun")) ?? (int)NetworkInterfaceIndex.Unknown);

            // Subscribed only after every field is set; the subscription keeps this object
            // reachable from the SDK instance until Dispose runs.
            _sdkInstance.TrafficChanged += OnTrafficChanged;
        }

        /// <inheritdoc/>
        public string ProtocolVersion => null;

        /// <inheritdoc/>
        public Guid SessionId => _sessionId;

        /// <inheritdoc/>
        public Guid AttemptId => _attemptId;

        /// <inheritdoc/>
        public VpnLocation VirtualLocation => _virtualLocation;

        /// <inheritdoc/>
        public NetworkInterfaceIndex PrimaryNetworkAdapterId => _primaryNetworkAdapterId;

        /// <inheritdoc/>
        public NetworkInterfaceIndex VirtualNetworkAdapterId => _virtualNetworkAdapterId;

        /// <inheritdoc/>
        public System.Net.IPEndPoint ServerEndPoint => _serverEndPoint;

        /// <summary>
        /// Cleanup resources.
        /// </summary>
        public void Dispose()
        {
            // After this, counters stop updating, but GetStatistics still returns the last stored
            // snapshot.
            _sdkInstance.TrafficChanged -= OnTrafficChanged;
        }

        /// <inheritdoc />
        public VpnConnectionCounters GetStatistics()
        {
            // Returns what the latest TrafficChanged event stored; it doesn't query the SDK
            // itself.
            return _counters;
        }

        /// <summary>
        /// Get index of network interface.
        /// </summary>
        /// <param name="networkInterface">Network interface.</param>
        /// <returns>Index of network interface or null.</returns>
        private static int? GetNetworkId(NetworkInterface networkInterface)
        {
            NetworkInterfaceIndex index = default;
            // A null interface and a failed index lookup both give null, so each caller picks its
            // own fallback index.
            if (networkInterface == null || !networkInterface.TryGetIndex(ref index))
                return null;

            return (int)index;
        }

        /// <summary>
        /// Update counters.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Counters data.</param>
        private void OnTrafficChanged(object sender, TrafficChangedEventArgs e)
        {
            // Each event replaces the whole snapshot, with Rx passed first and Tx second; values
            // are not summed across events.
            _counters = new VpnConnectionCounters(e.Rx, e.Tx);
        }
    }
}
