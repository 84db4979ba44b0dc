/*
 * Holds the read-only inputs for one connection attempt: options, the protocol and its version,
 * properties, the service discovery configuration, the network adapter and the credentials.
 */
using System.Net;
using NLog;
namespace Foundation.Vpn {
    using Foundation.Common.Networking;

    public interface IVpnConnectionAttemptInfo {
        VpnOptions Options { get; }

        string Protocol { get; }

        VpnConnectionProperties Properties { get; }

        VpnServiceDiscoveryConfiguration Configuration { get; }

        NetworkAdapter NetworkAdapter { get; }

        string ProtocolVersion { get; }

        NetworkCredential Credentials { get; }
    }
}
