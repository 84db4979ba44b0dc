/*
 * Gives the info of the current VPN connection through one read-only property.
 */
using NLog;

namespace Foundation.Vpn {
    public interface ICurrentConnectionInfoService {
        IVpnConnectionInfo CurrentConnectionInfo { get; }
    }
}
