/*
 * Four named states: connected, connecting, disconnected and error.
 */
namespace Vpn.Client.Interface.Common
{
    public enum CharacterType
    {
        Connected,
        Connecting,
        Disconnected,
        Error
    }
}
