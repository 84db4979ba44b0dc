/*
 * Byte-backed VPN protocol choices starting at 1; zero matches no member.
 */
namespace Velbelor.Windows.Logic.VPN
{
	public enum VpnProtocol : byte
	{
		OpenVPN = 1,
		VelbelorVPN = 2,
		IKEv2 = 3
	}
}
