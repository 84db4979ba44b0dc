using Foundation.Vpn.Common;

namespace Foundation.Vpn.Networking
{
    /// <summary>
    /// Allows VPN backend to track session state changes.
    /// </summary>
    internal interface INotifyVpnSessionEvents
    {
        /// <summary>
        /// Restarted is reported separately from Started, each carrying the connection info.
        /// </summary>
        void OnSessionStarted(IVpnConnectionInfo connectionInfo);
        void OnSessionRestarted(IVpnConnectionInfo connectionInfo);
        void OnSessionEnded(IVpnConnectionInfo connectionInfo);
        void OnConnectionBroken();
        void OnFailedToConnect();
    }
}
