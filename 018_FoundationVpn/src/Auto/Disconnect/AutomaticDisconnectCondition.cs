/*
 * Decides whether an automatic VPN disconnect is warranted for a given trigger source. The
 * constructor resolves the VpnSettingsEnabled value from the catalog once and throws if none is
 * registered; CanDisconnect reads its current Value on every call. For Wi-Fi and
 * reconnected-interface triggers, it disconnects a connected VPN when that setting is off. For an
 * invalid network, it disconnects when no primary IPv4 hardware interface is known.
 */
using System;
using System.Globalization;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Networking;
using Foundation.Vpn.Auto.Triggers;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.Auto.Disconnect
{
    internal sealed class AutomaticDisconnectCondition : IVpnAutoDisconnectCondition
    {
        private readonly IPrimaryNetworkInterfaceProvider primaryNetworkInterfaceProvider;

        private readonly IVpnStateInfo vpnStateInfo;

        private readonly IValuable<Bool> vpnAutoSettingsEnabled;

        public AutomaticDisconnectCondition(IValueProviderCatalog valueProviderCatalog, IVpnStateInfo vpnStateInfo, IPrimaryNetworkInterfaceProvider primaryNetworkInterfaceProvider)
        {
            // The catalog is checked for null but not stored; only the resolved value is kept.
            valueProviderCatalog.NotNull("valueProviderCatalog");
            this.vpnStateInfo = vpnStateInfo.NotNull("vpnStateInfo");
            this.primaryNetworkInterfaceProvider = primaryNetworkInterfaceProvider.NotNull("primaryNetworkInterfaceProvider");
            // Resolving here makes a missing registration fail at construction instead of at the
            // first trigger.
            if (!valueProviderCatalog.Get<Bool>("VpnSettingsEnabled").TryGetValuable(out var result))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Please register default value provider for {0}", "VpnSettingsEnabled"));
            }

            vpnAutoSettingsEnabled = result;
        }

        public bool IsInnermost => true;

        public ConditionResult CanDisconnect(VpnAutoConnectDisconnectTriggerSource source)
        {
            switch (source)
            {
                case VpnAutoConnectDisconnectTriggerSource.SafeWifiConnected:
                case VpnAutoConnectDisconnectTriggerSource.UnsafeWifiConnected:
                case VpnAutoConnectDisconnectTriggerSource.OtherNetworkInterfaceReconnected:
                    // Example: source SafeWifiConnected, state Connected and VpnSettingsEnabled
                    // false give Result true with reason Network; if the setting is true, this
                    // falls through to the negative result.
                    if (vpnStateInfo.State == VpnState.Connected && !(bool)vpnAutoSettingsEnabled.Value)
                    {
                        return new ConditionResult(IsInnermost, VpnConnectionReason.Network, Result: true);
                    }
                    break;
                case VpnAutoConnectDisconnectTriggerSource.InvalidNetworkConnected:
                    // This branch ignores both the VPN state and the setting; only an unknown
                    // primary interface leads to a disconnect.
                    if (primaryNetworkInterfaceProvider.PrimaryIPv4HardwareNetworkInterface.IsUnknown())
                    {
                        return new ConditionResult(IsInnermost, VpnConnectionReason.Network, Result: true);
                    }
                    break;
            }

            return new ConditionResult(IsInnermost, null, Result: false);
        }
    }
}
