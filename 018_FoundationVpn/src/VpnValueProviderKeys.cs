/*
 * Holds the string keys for VPN values. Each constant equals its own name.
 */
using Foundation.Annotations;

#nullable enable
namespace Foundation.Vpn;

public static class VpnValueProviderKeys
{
    public const string VirtualLocation = nameof(VirtualLocation);
    public const string Protocol = nameof(Protocol);
    public const string WasConnected = nameof(WasConnected);
    public const string ReconnectAutomatically = nameof(ReconnectAutomatically);
    public const string SessionId = nameof(SessionId);
    public const string QuickLocations = nameof(QuickLocations);
    public const string FavoriteLocations = nameof(FavoriteLocations);
    public const string VpnBackendModeState = nameof(VpnBackendModeState);

    /// <summary>
    /// Builds a key for each protocol; for example, "udp" gives "PreferredNetworkDevice.udp". The
    /// protocol must not be empty.
    /// </summary>
    public static string PreferredNetworkDevice(string protocol)
    {
        Check.NotEmpty(protocol, nameof(protocol));
        return $"{nameof(PreferredNetworkDevice)}.{protocol}";
    }
}
