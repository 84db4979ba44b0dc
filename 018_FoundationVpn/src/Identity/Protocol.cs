/*
 * Tunnel protocol kinds; Unknown comes first, so it is the zero default.
 */
namespace Foundation.Vpn.Identity
{
    public enum Protocol
    {
        Unknown,
        Hydra,
        IPSec,
        WireGuard
    }
}
