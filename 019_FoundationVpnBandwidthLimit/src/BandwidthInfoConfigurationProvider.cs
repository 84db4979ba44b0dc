/*
 * Keeps the latest bandwidth limit settings from a discoverer as a BandwidthInfoConfig held in one
 * Valuable. Initialize subscribes to the discoverer's observable, and each emitted settings object
 * replaces the held config, while Dispose drops that subscription. Until the first emission,
 * callers get a default-constructed config.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Reactive;
using Foundation.Common.Rpc.Subscription;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Bandwidth;
using System;

namespace Foundation.Vpn.BandwidthLimit
{
    internal sealed class BandwidthInfoConfigurationProvider :
        IBandwidthInfoConfigurationProvider, IInitializable, IDisposable
    {
        private readonly IServiceConfigurationDiscoverer<BandwidthSettings> _bandwidthSettingsDiscoverer;
        /// <summary>
        /// Seeded with a default config so both read methods return a value before any settings
        /// arrive.
        /// </summary>
        private readonly Valuable<BandwidthInfoConfig> _bandwidthInfoConfigValuable;
        /// <summary>
        /// Holds the discoverer subscription so Dispose can end it.
        /// </summary>
        private readonly DisposableBag _sequenceConnection;

        public BandwidthInfoConfigurationProvider(IServiceConfigurationDiscoverer<BandwidthSettings> bandwidthSettingsDiscoverer)
        {
            _bandwidthSettingsDiscoverer =
                Check.NotNull(bandwidthSettingsDiscoverer, nameof(bandwidthSettingsDiscoverer));

            _bandwidthInfoConfigValuable = Valuable.Create(new BandwidthInfoConfig());
            _sequenceConnection = new DisposableBag(1);
        }

        public void Initialize()
        {
            _sequenceConnection.Add(_bandwidthSettingsDiscoverer.GetObservable()
                .Subscribe(OnBandwidthSettingsChanged));
        }

        public void Dispose()
        {
            _sequenceConnection.Dispose();
        }

        /// <summary>
        /// Hands back the shared Valuable itself, so every caller gets the same instance rather
        /// than a fresh provider.
        /// </summary>
        public IValueProvider<BandwidthInfoConfig> CreateBandwidthInfoConfigValueProvider()
        {
            return _bandwidthInfoConfigValuable;
        }

        public BandwidthInfoConfig QueryBandwidthInfoConfig()
        {
            return _bandwidthInfoConfigValuable.Value;
        }

        /// <summary>
        /// Builds a new config object instead of mutating the held one, copying only threshold,
        /// timeout and enabled flag; any other fields keep their defaults.
        /// </summary>
        private void OnBandwidthSettingsChanged(BandwidthSettings settings)
        {
            _bandwidthInfoConfigValuable.Value = new BandwidthInfoConfig
            {
                Threshold = settings.Threshold,
                Timeout = settings.Timeout,
                IsEnabled = settings.IsEnabled
            };
        }
    }
}
