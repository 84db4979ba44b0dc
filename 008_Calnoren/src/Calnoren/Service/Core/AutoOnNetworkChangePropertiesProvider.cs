/*
 * Wraps another network-change properties provider and keeps its three auto-on flags in step with
 * the network settings value. The flags are copied from the current settings at construction and
 * again on each settings change notification. All properties read and write straight through to
 * the wrapped provider. Dispose ends the settings subscription.
 */
using System;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk.IoC;
using Calnoren.Common.Rpc;

namespace Calnoren.Service.Core
{
    internal sealed class AutoOnNetworkChangePropertiesProvider : INetworkChangePropertiesProvider, IDisposable
    {
        public AutoOnNetworkChangePropertiesProvider(INetworkChangePropertiesProvider provider
                                                , [Key("VirtualLocation")] IValueProvider<string> virtualLocation
                                                , [Key("WasConnected")] IValueProvider<Bool> wasConnected
                                                , [Key("NetworkSettingsData")] IValueProvider<NetworkSettingsData> networkSettings)
        {
            _provider = Guard.AssignArgument(provider, "o");
            // These two providers are only checked for null; nothing here stores or reads them.
            Guard.AssignArgument(virtualLocation, nameof(virtualLocation));
            Guard.AssignArgument(wasConnected, nameof(wasConnected));
            Guard.AssignArgument(networkSettings, nameof(networkSettings));

            _provider.TurnOnForOtherNetworks = networkSettings.Value.AutoOn.Other;
            _provider.TurnOnForSafeHotspots = networkSettings.Value.AutoOn.SafeWifiHotspots;
            _provider.TurnOnForUnsafeHotspots = networkSettings.Value.AutoOn.UnsafeWifiHotspots;

            // Subscribes for later changes and stores the subscription token in the readonly
            // field, which a constructor may assign through ref.
            networkSettings.TryObserveValueChanged(NetworkSettingsProvider_ValueChanged, ref _networkSettingsObserverToken);
        }

        /// <summary>
        /// Keeps no local state, so a value set here is the wrapped provider's value.
        /// </summary>
        public bool IsEnabled { get => _provider.IsEnabled; set => _provider.IsEnabled = value; }

        public bool TurnOnForSafeHotspots { get => _provider.TurnOnForSafeHotspots; set => _provider.TurnOnForSafeHotspots = value; }

        public bool TurnOnForUnsafeHotspots { get => _provider.TurnOnForUnsafeHotspots; set => _provider.TurnOnForUnsafeHotspots = value; }

        public bool TurnOnForOtherNetworks { get => _provider.TurnOnForOtherNetworks; set => _provider.TurnOnForOtherNetworks = value; }

        /// <summary>
        /// Each notification overwrites all three flags from the new settings, so any value set
        /// through the properties earlier is replaced.
        /// </summary>
        private void NetworkSettingsProvider_ValueChanged(object sender, ValueEventArgs<NetworkSettingsData> e)
        {
            var networkTrigger = e.Value.AutoOn;
            TurnOnForOtherNetworks = networkTrigger.Other;
            TurnOnForSafeHotspots = networkTrigger.SafeWifiHotspots;
            TurnOnForUnsafeHotspots = networkTrigger.UnsafeWifiHotspots;
        }

        #region IDisposable

        public void Dispose()
        {
            // The null check covers a token that was never assigned, so Dispose works whether or
            // not a subscription exists.
            _networkSettingsObserverToken?.Dispose();
        }

        #endregion

        #region Fields

        private readonly IDisposable _networkSettingsObserverToken;
        private readonly INetworkChangePropertiesProvider _provider;

        #endregion
    }
}
