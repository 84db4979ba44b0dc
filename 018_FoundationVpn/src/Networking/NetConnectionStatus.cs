/*
 * Network connection states with fixed integer values. Members are listed alphabetically rather
 * than by value, and they cover 0 through 13.
 */
namespace Foundation.Common.Networking
{
    public enum NetConnectionStatus
    {
        Authenticating = 8,
        AuthenticationFailed = 10,
        AuthenticationSucceeded = 9,
        Connected = 2,
        Connecting = 1,
        CredentialsRequired = 12,
        Disconnected = 0,
        Disconnecting = 3,
        HardwareDisabled = 5,
        HardwareMalfunction = 6,
        HardwareNotPresent = 4,
        InvalidAddress = 11,
        MediaDisconnected = 7,
        Other = 13,
    }
}
