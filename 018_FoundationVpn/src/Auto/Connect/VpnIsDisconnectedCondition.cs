/*
 * Permits automatic connect only while the injected state info reports exactly Disconnected; any
 * other state gives a negative result. The trigger source is ignored, and the result never carries
 * a reason.
 */
using Foundation.Annotations;
using Foundation.Vpn.Auto.Triggers;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.Auto.Connect
{
    internal sealed class VpnIsDisconnectedCondition : IVpnAutoConnectCondition
    {
        private readonly IVpnStateInfo vpnStateInfo;

        public VpnIsDisconnectedCondition(IVpnStateInfo vpnStateInfo)
        {
            this.vpnStateInfo = vpnStateInfo.NotNull("vpnStateInfo");
        }

        public bool IsInnermost => false;

        public ConditionResult CanConnect(VpnAutoConnectDisconnectTriggerSource source)
        {
            return new ConditionResult(IsInnermost, null, vpnStateInfo.State == VpnState.Disconnected);
        }
    }
}
