/*
 * Keeps the VPN protocol configuration for the current location subscribed through the discoverer.
 * Initialize reads the "Vpn.CurrentLocation" value and listens for its changes when the value
 * allows it. It then subscribes for the current location. On each location change the old
 * subscription is disposed and a new one is made for the new location.
 */
using System;

using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Reactive;
using Foundation.Common.Vpn;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.VpnProtocols;

namespace Foundation.Vpn
{
    internal sealed class VpnProtocolsConfigurationCachingService : IContainerScopeService
    {
        private readonly IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> _vpnProtocolsDiscoverer;
        private readonly IValueProviderCatalog _valueProviderCatalog;

        private readonly DisposableBag _disposableBag = new DisposableBag(1);

        /// <summary>
        /// Only one configuration subscription is held at a time. It is kept outside the bag
        /// because each location change replaces it, and Dispose releases it separately.
        /// </summary>
        private IDisposable _vpnProtocolsSubscription;

        public VpnProtocolsConfigurationCachingService(IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> vpnProtocolsDiscoverer, IValueProviderCatalog valueProviderCatalog)
        {
            _vpnProtocolsDiscoverer = vpnProtocolsDiscoverer;
            _valueProviderCatalog = valueProviderCatalog;
        }

        public void Initialize()
        {
            var location = _valueProviderCatalog.Get<string>("Vpn.CurrentLocation");

            if (location.TryObserveValueChanged(OnLocationChanged, out var locationSubscription))
            {
                _disposableBag.Add(locationSubscription);
            }

            // This runs after change tracking is set up, so the starting location is subscribed
            // even if the value never changes.
            UpdateVpnProtocolsDiscoverer(location.Value);
        }

        public void Dispose()
        {
            _vpnProtocolsSubscription?.Dispose();
            _disposableBag.Dispose();
        }

        private void OnLocationChanged(object sender, ValueEventArgs<string> e)
        {
            UpdateVpnProtocolsDiscoverer(e.Value);
        }

        private void UpdateVpnProtocolsDiscoverer(string location)
        {
            var vpnLocation = new VpnLocation(location);

            // The old location's subscription is disposed before the new one is stored, so two
            // locations are never held together.
            _vpnProtocolsSubscription?.Dispose();
            _vpnProtocolsSubscription = _vpnProtocolsDiscoverer.GetObservable(vpnLocation).AsHot();
        }
    }
}
