/*
 * Internal contract giving read and write access to the current VPN state.
 */
namespace Foundation.Vpn.Internal
{
    internal interface IVpnStateManager
    {
        VpnState State { get; set; }
    }
}
