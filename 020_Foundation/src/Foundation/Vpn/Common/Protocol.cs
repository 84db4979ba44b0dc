/*
 * Identifies a VPN protocol; zero is Unknown, the default for an unset value.
 */
namespace Foundation.Vpn.Common;
public enum Protocol
{
    Unknown = 0, 
    Hydra = 1,
    IPSec = 2,
}
