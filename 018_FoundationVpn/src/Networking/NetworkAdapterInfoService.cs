/*
 * Keeps the current primary adapter, tunnel adapter, server endpoint and remote address, fed by
 * VPN session events. A start or restart copies the values from the session's connection info,
 * while an end or a broken connection resets them to the no-session state. InfoChanged is raised
 * after all four properties have been set, so a listener reads a consistent set. Initialize
 * subscribes and then takes a first no-session snapshot; Dispose removes the same four handlers.
 */
namespace Foundation.Vpn.Networking
{
    using System;
    using System.Net;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Common.Networking;
    using Foundation.Composition;

    internal sealed class NetworkAdapterInfoService : INetworkAdapterInfoService, ITunnelConnectionInfo, IInitializable, IDisposable
    {
        /// <summary>
        /// Placeholder endpoint (loopback, port 0) used while no session is up, so ServerEndPoint
        /// and RemoteAddress are never null.
        /// </summary>
        private static readonly IPEndPoint EmptyEndpoint = new IPEndPoint(IPAddress.Loopback, 0);

        private readonly IVpnSessionEvents vpnSessionEvents;

        public NetworkAdapterInfoService(IVpnSessionEvents vpnSessionEvents)
        {
            Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));

            this.vpnSessionEvents = vpnSessionEvents;

            // Set here so both properties hold the placeholder even before Initialize runs.
            this.ServerEndPoint = EmptyEndpoint;
            this.RemoteAddress = EmptyEndpoint.Address;
        }

        public event EventHandler InfoChanged;

        public NetworkInterfaceIndex PrimaryAdapterInterfaceIndex { get; private set; }

        public NetworkInterfaceIndex TunnelAdapterInterfaceIndex { get; private set; }

        public IPEndPoint ServerEndPoint { get; private set; }

        public IPAddress RemoteAddress { get; private set; }

        public void Dispose()
        {
            this.vpnSessionEvents.SessionStarted -= this.OnSessionConnected;
            this.vpnSessionEvents.SessionRestarted -= this.OnSessionConnected;
            this.vpnSessionEvents.SessionEnded -= this.OnSessionEnded;
            this.vpnSessionEvents.ConnectionBroken -= this.ConnectionBroken;
        }

        public void Initialize()
        {
            this.vpnSessionEvents.SessionStarted += this.OnSessionConnected;
            this.vpnSessionEvents.SessionRestarted += this.OnSessionConnected;
            this.vpnSessionEvents.SessionEnded += this.OnSessionEnded;
            this.vpnSessionEvents.ConnectionBroken += this.ConnectionBroken;
            // Runs after subscribing, so the primary adapter index is read once at startup and
            // listeners get an initial InfoChanged.
            this.RefreshInfo();
        }

        /// <summary>
        /// Shared by SessionStarted and SessionRestarted, since a restart carries a full new
        /// connection info just like a start.
        /// </summary>
        private void OnSessionConnected(object sender, Foundation.Common.ValueEventArgs<IVpnConnectionInfo> args)
        {
            this.PrimaryAdapterInterfaceIndex = args.Value.PrimaryNetworkAdapterId;
            this.TunnelAdapterInterfaceIndex = args.Value.VirtualNetworkAdapterId;
            this.ServerEndPoint = args.Value.ServerEndPoint;
            this.RemoteAddress = args.Value.RemoteAddress;
            this.InfoChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnSessionEnded(object sender, Foundation.Common.ValueEventArgs<IVpnConnectionInfo> args)
        {
            this.RefreshInfo();
        }

        private void ConnectionBroken(object sender, EventArgs args)
        {
            this.RefreshInfo();
        }

        private void RefreshInfo()
        {
            // When the primary interface cannot be determined, the loopback index stands in so the
            // property always holds a defined value.
            if (!NetworkExtension.TryGetPrimaryNetworkInterfaceIndex(out var primaryNetworkAdapterId))
            {
                primaryNetworkAdapterId = NetworkInterfaceIndex.Loopback;
            }

            this.PrimaryAdapterInterfaceIndex = primaryNetworkAdapterId;
            // With no session there is no tunnel adapter, so the index is Unknown and the
            // endpoints return to the placeholder.
            this.TunnelAdapterInterfaceIndex = NetworkInterfaceIndex.Unknown;
            this.ServerEndPoint = EmptyEndpoint;
            this.RemoteAddress = EmptyEndpoint.Address;
            this.InfoChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
