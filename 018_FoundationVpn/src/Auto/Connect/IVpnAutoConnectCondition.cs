/*
 * Lets a condition allow or refuse an automatic connect for a given trigger source.
 */
using Foundation.Vpn.Auto.Triggers;
using JetBrains.Annotations;

namespace Foundation.Vpn.Auto.Connect
{
    public interface IVpnAutoConnectCondition
    {
        bool IsInnermost { get; }
        ConditionResult CanConnect(VpnAutoConnectDisconnectTriggerSource source);
    }
}
