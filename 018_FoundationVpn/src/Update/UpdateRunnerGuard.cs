/*
 * Blocks running an update while the VPN is connected, connecting or disconnecting, and allows it
 * in every other state.
 */
using Foundation.Annotations;
using Foundation.Update.Runner;

namespace Foundation.Vpn.Update
{
    internal sealed class UpdateRunnerGuard : IUpdateRunnerGuard
    {
        private readonly IVpnStateInfo _vpnStateInfo;

        public UpdateRunnerGuard(IVpnStateInfo vpnStateInfo)
        {
            _vpnStateInfo = Check.NotNull(vpnStateInfo, nameof(vpnStateInfo));
        }

        public bool CanUpdate()
        {
            // A null state, or any state other than the three listed, falls through to true.
            switch (_vpnStateInfo?.State)
            {
                case VpnState.Connected:
                case VpnState.Connecting:
                case VpnState.Disconnecting:
                    return false;
            }

            return true;
        }
    }
}
