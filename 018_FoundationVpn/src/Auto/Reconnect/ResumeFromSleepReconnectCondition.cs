/*
 * Reconnect condition that blocks a reconnect after resume from sleep while the connectivity
 * provider reports no connection. Every other trigger source passes. It reports itself as not
 * innermost and leaves the reason null.
 */
using Foundation.Annotations;
using Foundation.Networking;
using Foundation.Vpn.Auto.Triggers;

namespace Foundation.Vpn.Auto.Reconnect
{
    [UsedImplicitly]
    internal sealed class ResumeFromSleepReconnectCondition : IVpnAutoReconnectCondition
    {
        private readonly INetworkConnectivityProvider _connectivity;

        public ResumeFromSleepReconnectCondition(INetworkConnectivityProvider networkConnectivityProvider)
        {
            Check.NotNull(networkConnectivityProvider, nameof(networkConnectivityProvider));
            
            _connectivity = networkConnectivityProvider;
        }
        
        public bool IsInnermost => false;

        public ConditionResult CanReconnect(VpnAutoConnectDisconnectTriggerSource source)
        {
            return new ConditionResult(IsInnermost, null, false) with
            {
                Result = source != VpnAutoConnectDisconnectTriggerSource.ResumeFromSleep || _connectivity.IsConnected
            };
        }
    }
}
