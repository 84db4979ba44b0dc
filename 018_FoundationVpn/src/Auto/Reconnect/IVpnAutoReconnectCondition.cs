/*
 * Lets a condition allow or refuse an automatic reconnect for a given trigger source.
 */
using Foundation.Vpn.Auto.Triggers;
using JetBrains.Annotations;

namespace Foundation.Vpn.Auto.Reconnect
{
    public interface IVpnAutoReconnectCondition
    {
        bool IsInnermost { get; }
        ConditionResult CanReconnect(VpnAutoConnectDisconnectTriggerSource source);
    }
}
