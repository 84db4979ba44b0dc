/*
 * Status values for a VPN connection and for the severity of a displayed message.
 */
namespace Velbelor.Windows.Interface.Common
{
    internal enum VpnConnectionStatus
    {
        Unknown,
        Connected,
        Disconnected,
        Connecting
    }

    internal enum MessageContainerStatus
    {
        Success = 1,
        Warning = 2,
        Danger = 3,
        Information = 4
    }
}
