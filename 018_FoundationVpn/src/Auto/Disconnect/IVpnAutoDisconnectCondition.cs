/*
 * Lets a condition allow or refuse an automatic disconnect for a given trigger source.
 */
using Foundation.Vpn.Auto.Triggers;
using JetBrains.Annotations;

namespace Foundation.Vpn.Auto.Disconnect
{
    public interface IVpnAutoDisconnectCondition
    {
        bool IsInnermost { get; }
        ConditionResult CanDisconnect(VpnAutoConnectDisconnectTriggerSource source);
    }
}
