/*
 * Keeps a hot subscription to VPN protocol configuration discovery for the current location string
 * and renews it whenever that location changes. Initialize takes a string provider from the
 * catalog, registers a change handler when the provider allows it, then subscribes for the current
 * value. Each new subscription disposes the previous one, so at most one stays live.
 */
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Reactive;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.VpnProtocols;
using System;

namespace Foundation.Vpn.Internal
{
    internal sealed class VpnProtocolsConfigurationCachingService : IContainerScopeService, IDisposable
    {
        private readonly IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> _vpnProtocolsDiscoverer;
        private readonly IValueProviderCatalog _valueProviderCatalog;
        /// <summary>
        /// Holds only the location change subscription, hence capacity one.
        /// </summary>
        private readonly DisposableBag _disposables;
        /// <summary>
        /// Kept outside the bag because it is replaced on every location change.
        /// </summary>
        private IDisposable _configurationSubscription;

        public VpnProtocolsConfigurationCachingService(
          IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> vpnProtocolsDiscoverer,
          IValueProviderCatalog valueProviderCatalog)
        {
            oQXNbdnJsfaWsEUWE6.M79oLcBwcEvupe3TNS.NNAIDKAPMMHMHLEOLFOMOJOLCLFBLDNOICEO();
            _vpnProtocolsDiscoverer = vpnProtocolsDiscoverer;
            _valueProviderCatalog = valueProviderCatalog;
            _disposables = new DisposableBag(1);
        }

        public void Initialize()
        {
            IValueProvider<string> locationProvider = _valueProviderCatalog.Get<string>(zXirxr2EBHsb2QfSMm.vL4iSbXrnKa9u9iMKX.WvlHoVup1d(9392));
            // If the provider cannot report changes, only the initial location is ever used.
            if (locationProvider.TryObserveValueChanged(OnLocationChanged, out IDisposable subscription))
                _disposables.Add(subscription);
            SubscribeToLocation(locationProvider.Value);
        }

        public void Dispose()
        {
            // Disposed separately since the bag never owns it.
            _configurationSubscription?.Dispose();
            _disposables.Dispose();
        }

        private void OnLocationChanged(object sender, ValueEventArgs<string> args) => SubscribeToLocation(args.Value);

        private void SubscribeToLocation(string location)
        {
            VpnLocation vpnLocation = new VpnLocation(location);
            // Ends the previous location's discovery before a new one starts.
            _configurationSubscription?.Dispose();
            _configurationSubscription = ServiceDiscoveryExtensions.GetObservable(_vpnProtocolsDiscoverer, vpnLocation).AsHot();
        }
    }
}
