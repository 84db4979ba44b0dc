/*
 * Decides whether a network change should start an automatic VPN connection, using the user's
 * flags from the injected properties provider. CanConnect first checks the master switch. It then
 * maps the trigger source to the matching per-network flag. On a match it returns a positive
 * result whose Network reason carries a detail naming the kind of network. Any other source, or a
 * flag that is off, gives the default negative result.
 */
using Foundation.Annotations;
using Foundation.Vpn.Auto.Triggers;

namespace Foundation.Vpn.Auto.Connect
{
    internal sealed class NetworkInterfaceChangedCondition : IVpnAutoConnectCondition
    {
        private readonly IAutoConnectPropertiesProvider autoConnectPropertiesProvider;

        public NetworkInterfaceChangedCondition(IAutoConnectPropertiesProvider autoConnectPropertiesProvider)
        {
            this.autoConnectPropertiesProvider = autoConnectPropertiesProvider.NotNull("autoConnectPropertiesProvider");
        }

        public bool IsInnermost => true;

        public ConditionResult CanConnect(VpnAutoConnectDisconnectTriggerSource source)
        {
            // Default negative result with no reason; every path that does not match returns this
            // value unchanged.
            ConditionResult result = new ConditionResult(IsInnermost, null, Result: false);
            if (!autoConnectPropertiesProvider.IsEnabled)
            {
                return result;
            }

            switch (source)
            {
                case VpnAutoConnectDisconnectTriggerSource.SafeWifiConnected:
                    if (autoConnectPropertiesProvider.TurnOnForSafeHotspots)
                    {
                        // The with expression builds a copy of VpnConnectionReason.Network
                        // carrying its own Detail, so the shared Network value itself is not
                        // modified.
                        return result with
                        {
                            Reason = VpnConnectionReason.Network with
                            {
                                Detail = "Safe hotspots"
                            },
                            Result = true
                        };
                    }
                    break;
                case VpnAutoConnectDisconnectTriggerSource.UnsafeWifiConnected:
                    if (autoConnectPropertiesProvider.TurnOnForUnsafeHotspots)
                    {
                        return result with
                        {
                            Reason = VpnConnectionReason.Network with
                            {
                                Detail = "Unsafe hotspots"
                            },
                            Result = true
                        };
                    }
                    break;
                // OtherNetworkInterfaceReconnected and the remaining sources have no case here, so
                // they end in the negative default.
                case VpnAutoConnectDisconnectTriggerSource.OtherNetworkInterfaceConnected:
                    if (autoConnectPropertiesProvider.TurnOnForOtherNetworks)
                    {
                        return result with
                        {
                            Reason = VpnConnectionReason.Network with
                            {
                                Detail = "Away"
                            },
                            Result = true
                        };
                    }
                    break;
            }

            return result;
        }
    }
}
