/*
 * Byte-backed VPN failure kinds; zero matches no member.
 */
namespace Velbelor.Windows.Logic.VPN
{
    public enum VpnError : byte
    {
        TapAlreadyInUse = 1,
        NoInternetConnection = 2,
        Unknown = 3
    }
}
