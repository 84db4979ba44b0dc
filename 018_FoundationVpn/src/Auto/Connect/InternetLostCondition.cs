/*
 * Auto-connect condition that allows connecting only when the trigger source is InternetLost. The
 * result always reports itself as innermost and carries a network reason with a fixed detail
 * string.
 */
using Foundation.Annotations;
using Foundation.Vpn.Auto.Triggers;

namespace Foundation.Vpn.Auto.Connect
{
    [UsedImplicitly]
    internal sealed class InternetLostCondition : IVpnAutoConnectCondition
    {
        public bool IsInnermost => true;

        public ConditionResult CanConnect(VpnAutoConnectDisconnectTriggerSource source)
        {
            return new ConditionResult(IsInnermost, null, false) with
            {
                Reason = VpnConnectionReason.Network with
                {
                    Detail = "NoInternetOrReconnectWithDelay"
                },
                Result = source == VpnAutoConnectDisconnectTriggerSource.InternetLost
            };
        }
    }
}
