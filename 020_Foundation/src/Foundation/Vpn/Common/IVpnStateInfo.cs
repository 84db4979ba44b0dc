/*
 * Exposes the current VPN state and an event that carries the new value.
 */
using Foundation.Common;

namespace Foundation.Vpn.Common
{
    public interface IVpnStateInfo
    {
        event ValueEventHandler<VpnState> StateChanged;

        VpnState State { get; }
    }
}
