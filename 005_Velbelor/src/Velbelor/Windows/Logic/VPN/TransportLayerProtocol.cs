/*
 * Transport protocol choices, with Tcp as the default zero value.
 */
namespace Velbelor.Windows.Logic.VPN
{
    public enum TransportLayerProtocol
    {
        Tcp = 0,
        Udp = 1
    }
}
