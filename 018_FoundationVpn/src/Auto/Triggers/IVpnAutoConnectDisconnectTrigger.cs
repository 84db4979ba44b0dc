/*
 * Defines a source of automatic connect and disconnect signals. It raises them through an event
 * and has Initialize and Cleanup methods. The enum names the network, subscription or app change
 * behind each signal.
 */
using System;

namespace Foundation.Vpn.Auto.Triggers
{
    public interface IVpnAutoConnectDisconnectTrigger
    {
        event EventHandler<TriggerConnectDisconnectEventArgs> TriggerAutoConnectDisconnect;

        void Initialize();
        void Cleanup();
    }
    public enum VpnAutoConnectDisconnectTriggerSource
    {
        SafeWifiConnected,
        UnsafeWifiConnected,
        OtherNetworkInterfaceConnected,
        OtherNetworkInterfaceReconnected,
        InvalidNetworkConnected,
        SecureUnsafeHotspotsValuableEnabled,
        IsPremiumSubscriptionValuableEnabled,
        AppStart,
        ResumeFromSleep,
        UnexpectedDisconnect,
        IsPremiumSubscriptionValuableDisabled,
        InternetLost
    }
}
