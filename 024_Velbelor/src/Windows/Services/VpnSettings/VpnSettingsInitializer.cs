/*
 * Connects stored user settings to the VPN runtime. Initialize gives the VPN options live proxies
 * over the leak-prevention and domain-exclusion settings. It also copies the three hotspot
 * auto-connect flags into the network-change provider, enables that provider from the bandwidth
 * state, and copies the reconnect flag into the aggregator. Each copied value is seeded from its
 * current setting and then kept in step by a change handler. Dispose removes the same five
 * handlers, so it belongs after Initialize.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.UserSettings;
using Velbelor.Windows.Services.VpnOptions;

using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Networking;

#endregion

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Services.VpnSettings
{
    /// <summary>
    /// Holds only the injected services, and every effect of Initialize and the handlers lands in
    /// them.
    /// </summary>
    internal sealed class VpnSettingsInitializer : IVpnOptionsInitializer, IDisposable
    {
        #region Private Fields

        private readonly IBandwidthService _bandwidthService;
        private readonly IVelbelorVpnOptions _velbelorVpnOptions;
        private readonly INetworkChangePropertiesProvider _networkChangePropertiesProvider;
        private readonly IUserSettingsService _userSettingsService;
        private readonly ValueProviderAggregator _valueProviderAggregator;

        #endregion

        #region Private Properties

        /// <summary>
        /// These private getters return the readonly fields unchanged; Initialize, Dispose and the
        /// handlers read through them.
        /// </summary>
        private IBandwidthService BandwidthService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _bandwidthService;
        }

        private IVelbelorVpnOptions VelbelorVpnOptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _velbelorVpnOptions;
        }

        private INetworkChangePropertiesProvider NetworkChangePropertiesProvider
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _networkChangePropertiesProvider;
        }

        private IUserSettingsService UserSettingsService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _userSettingsService;
        }

        private ValueProviderAggregator ValueProviderAggregator
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _valueProviderAggregator;
        }

        #endregion

        #region Instance Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VpnSettingsInitializer(IBandwidthService bandwidthService, IVelbelorVpnOptions velbelorVpnOptions, INetworkChangePropertiesProvider networkChangePropertiesProvider, IUserSettingsService userSettingsService, ValueProviderAggregator valueProviderAggregator)
        {
            // Each argument passes through AccessorNotNullOrThrowError with its parameter name,
            // and the value that call returns is what gets stored.
            _bandwidthService = EncapsulationMethodProvider.AccessorNotNullOrThrowError<IBandwidthService>(bandwidthService, nameof(bandwidthService));
            _velbelorVpnOptions = EncapsulationMethodProvider.AccessorNotNullOrThrowError<IVelbelorVpnOptions>(velbelorVpnOptions, nameof(velbelorVpnOptions));
            _networkChangePropertiesProvider = EncapsulationMethodProvider.AccessorNotNullOrThrowError<INetworkChangePropertiesProvider>(networkChangePropertiesProvider, nameof(networkChangePropertiesProvider));
            _userSettingsService = EncapsulationMethodProvider.AccessorNotNullOrThrowError<IUserSettingsService>(userSettingsService, nameof(userSettingsService));
            _valueProviderAggregator = EncapsulationMethodProvider.AccessorNotNullOrThrowError<ValueProviderAggregator>(valueProviderAggregator, nameof(valueProviderAggregator));
        }

        #endregion

        #region From IDisposable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Mirrors the five subscriptions made in Initialize; the proxies assigned to
            // VelbelorVpnOptions are left in place.
            UserSettingsService.TurnOnForSafeHotspots.ValueChanged -= OnTurnOnForSafeHotspotsChanged;
            UserSettingsService.TurnOnForUnsafeHotspots.ValueChanged -= OnTurnOnForUnsafeHotspotsChanged;
            UserSettingsService.TurnOnForOtherNetworks.ValueChanged -= OnTurnOnForOtherNetworksChanged;
            BandwidthService.BandwidthLimitStateChanged -= OnBandwidthLimitStateChanged;
            UserSettingsService.ReconnectAutomatically.ValueChanged -= OnReconnectAutomaticallyChanged;
        }

        #endregion

        #region From IVpnOptionsInitializer

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize()
        {
            // These three options receive proxies over the settings rather than copied values, so
            // they need no change handler of their own. The list uses the default array comparer,
            // which compares arrays by reference, not element by element.
            VelbelorVpnOptions.PreventIPLeaks = Valuable.CreateProxy(UserSettingsService.PreventIPLeaks, EqualityComparer<bool>.Default);
            VelbelorVpnOptions.ExcludeDomains = Valuable.CreateProxy(UserSettingsService.ExcludeDomains, EqualityComparer<bool>.Default);
            VelbelorVpnOptions.ExcludedDomainsList = Valuable.CreateProxy(UserSettingsService.ExcludedDomainsList, EqualityComparer<ExcludedDomain[]>.Default);

            // Seeding before subscribing gives the provider correct flags even if no ValueChanged
            // event ever fires.
            NetworkChangePropertiesProvider.TurnOnForSafeHotspots = UserSettingsService.TurnOnForSafeHotspots.Value;
            NetworkChangePropertiesProvider.TurnOnForUnsafeHotspots = UserSettingsService.TurnOnForUnsafeHotspots.Value;
            NetworkChangePropertiesProvider.TurnOnForOtherNetworks = UserSettingsService.TurnOnForOtherNetworks.Value;

            // From here on each handler copies the new value straight across to the matching
            // provider property.
            UserSettingsService.TurnOnForSafeHotspots.ValueChanged += OnTurnOnForSafeHotspotsChanged;
            UserSettingsService.TurnOnForUnsafeHotspots.ValueChanged += OnTurnOnForUnsafeHotspotsChanged;
            UserSettingsService.TurnOnForOtherNetworks.ValueChanged += OnTurnOnForOtherNetworksChanged;

            // The provider is disabled only when the state is Reached100Limit; any other
            // BandwidthLimitState value gives true.
            NetworkChangePropertiesProvider.IsEnabled = BandwidthService.BandwidthLimitState != BandwidthLimitState.Reached100Limit;

            BandwidthService.BandwidthLimitStateChanged += OnBandwidthLimitStateChanged;

            // The setting's bool is cast to Bool for the aggregator's value, following the same
            // seed-then-subscribe order as the hotspot flags.
            ValueProviderAggregator.ReconnectAutomatically.Value = (Bool)UserSettingsService.ReconnectAutomatically.Value;
            UserSettingsService.ReconnectAutomatically.ValueChanged += OnReconnectAutomaticallyChanged;
        }

        #endregion

        #region Event Handling

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTurnOnForSafeHotspotsChanged(object sender, ValueEventArgs<bool> e)
        {
            // Takes the changed value from the event args rather than rereading the setting.
            NetworkChangePropertiesProvider.TurnOnForSafeHotspots = e.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTurnOnForUnsafeHotspotsChanged(object sender, ValueEventArgs<bool> e)
        {
            // Same pattern as the safe-hotspot handler, applied to the unsafe-hotspot flag.
            NetworkChangePropertiesProvider.TurnOnForUnsafeHotspots = e.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTurnOnForOtherNetworksChanged(object sender, ValueEventArgs<bool> e)
        {
            // Same pattern again, applied to the flag for networks that are neither kind of
            // hotspot.
            NetworkChangePropertiesProvider.TurnOnForOtherNetworks = e.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBandwidthLimitStateChanged(object sender, ValueEventArgs<BandwidthLimitState> e)
        {
            // Applies the same rule as Initialize. For example, a change to Reached100Limit sets
            // IsEnabled to false, and a later change to any other state sets it back to true.
            NetworkChangePropertiesProvider.IsEnabled = e.Value != BandwidthLimitState.Reached100Limit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnReconnectAutomaticallyChanged(object sender, ValueEventArgs<bool> e)
        {
            // Applies the same bool-to-Bool cast used when Initialize seeded this value.
            ValueProviderAggregator.ReconnectAutomatically.Value = (Bool)e.Value;
        }

        #endregion
    }
}
