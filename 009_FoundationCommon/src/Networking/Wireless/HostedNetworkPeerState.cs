using System.Net.NetworkInformation;

namespace Foundation.Common.Networking.Wireless;

/// <summary>
/// Represents the state of a hosted network peer.
/// </summary>
public class HostedNetworkPeerState
{
    /// <summary>
    /// Peer MAC address.
    /// </summary>
    public PhysicalAddress? MacAddress { get; internal set; }

    /// <summary>
    /// Peer auth state.
    /// </summary>
    public HostedNetworkPeerAuthState AuthenticationState { get; internal set; }
}
