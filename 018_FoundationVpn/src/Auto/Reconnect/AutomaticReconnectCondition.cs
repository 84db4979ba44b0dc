/*
 * Decides whether the VPN should be reconnected after a trigger, based on the current VPN state
 * and two catalog settings, VpnSettingsEnabled and HandleUnexpectedBrake. Both are resolved once
 * at construction, which throws if either is unregistered, and their values are read live on each
 * call. Network triggers reconnect a connected VPN when the settings allow it, or revive a
 * disconnected VPN when unexpected-break handling is also on. An unexpected disconnect reconnects
 * with an Error reason instead of Network.
 */
using System;
using System.Globalization;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Auto.Triggers;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.Auto.Reconnect
{
    internal sealed class AutomaticReconnectCondition : IVpnAutoReconnectCondition
    {
        private readonly IValuable<Bool> vpnAutoSettingsEnabled;

        private readonly IValuable<Bool> handleUnexpectedBrake;

        private readonly IVpnStateInfo vpnStateInfo;

        public AutomaticReconnectCondition(IValueProviderCatalog valueProviderCatalog, IVpnStateInfo vpnStateInfo)
        {
            valueProviderCatalog.NotNull("valueProviderCatalog");
            this.vpnStateInfo = vpnStateInfo.NotNull("vpnStateInfo");
            if (!valueProviderCatalog.Get<Bool>("VpnSettingsEnabled").TryGetValuable(out var result))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Please register default value provider for {0}", "VpnSettingsEnabled"));
            }

            // This lookup runs after the VpnSettingsEnabled lookup, so if both are missing, the
            // exception names VpnSettingsEnabled.
            if (!valueProviderCatalog.Get<Bool>("HandleUnexpectedBrake").TryGetValuable(out var result2))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Please register default value provider for {0}", "HandleUnexpectedBrake"));
            }

            vpnAutoSettingsEnabled = result;
            handleUnexpectedBrake = result2;
        }

        public bool IsInnermost => true;

        public ConditionResult CanReconnect(VpnAutoConnectDisconnectTriggerSource source)
        {
            ConditionResult conditionResult = new ConditionResult(IsInnermost, null, Result: false);
            switch (source)
            {
                case VpnAutoConnectDisconnectTriggerSource.SafeWifiConnected:
                case VpnAutoConnectDisconnectTriggerSource.UnsafeWifiConnected:
                case VpnAutoConnectDisconnectTriggerSource.OtherNetworkInterfaceReconnected:
                    // Reconnecting an active VPN needs only the main setting;
                    // HandleUnexpectedBrake is not consulted for this case.
                    if (vpnStateInfo.State == VpnState.Connected && (bool)vpnAutoSettingsEnabled.Value)
                    {
                        return conditionResult with { Reason = VpnConnectionReason.Network, Result = true };
                    }
                    // Example: source UnsafeWifiConnected, state Disconnected and both settings
                    // true give Result true; with HandleUnexpectedBrake false, this falls through
                    // to the negative default.
                    if (vpnStateInfo.State == VpnState.Disconnected && (bool)handleUnexpectedBrake.Value && (bool)vpnAutoSettingsEnabled.Value)
                    {
                        return conditionResult with { Reason = VpnConnectionReason.Network, Result = true };
                    }
                    break;
                // A new interface connection never reconnects a VPN that is still connected; only
                // the rule for the disconnected state applies.
                case VpnAutoConnectDisconnectTriggerSource.OtherNetworkInterfaceConnected:
                    if (vpnStateInfo.State == VpnState.Disconnected && (bool)handleUnexpectedBrake.Value && (bool)vpnAutoSettingsEnabled.Value)
                    {
                        return conditionResult with { Reason = VpnConnectionReason.Network, Result = true };
                    }
                    break;
                // VPN state is ignored here; this source is raised by
                // UnexpectedConnectionBrakeDisconnectTrigger after its connectivity checks pass.
                case VpnAutoConnectDisconnectTriggerSource.UnexpectedDisconnect:
                    if ((bool)vpnAutoSettingsEnabled.Value && (bool)handleUnexpectedBrake.Value)
                    {
                        return conditionResult with { Reason = VpnConnectionReason.Error, Result = true };
                    }
                    break;
            }

            return conditionResult;
        }
    }
}
