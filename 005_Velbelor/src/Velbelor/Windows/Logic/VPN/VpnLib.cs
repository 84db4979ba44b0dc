/*
 * OpenVPN variants over UDP or TCP, each with an anti-block form.
 */
namespace Velbelor.Windows.Logic.VPN
{
    public enum VpnLib
    {
        OpenVpnUdp = 0,
        OpenVpnUdpAntiBlock = 1,
        OpenVpnTcp = 2,
        OpenVpnTcpAntiBlock = 3
    }
}
