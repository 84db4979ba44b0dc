/*
 * Pushes user settings and bandwidth state into the VPN option consumers: the SDK options, the
 * auto-connect properties provider (aliased here as INetworkChangePropertiesProvider), the value
 * aggregator and the firewall. Initialize first writes the current value of each setting, then
 * subscribes to its change event, so consumers start correct and follow later edits. Dispose
 * detaches the same handlers but leaves the last written values in place. Nothing is synchronised
 * until Initialize is called.
 */
using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Firewall;
using Foundation.Vpn.Networking;
using INetworkChangePropertiesProvider = Foundation.Vpn.Auto.Connect.IAutoConnectPropertiesProvider;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.UserSettings;

namespace Velbelor.Windows.Services.VpnOptions
{
    internal sealed class VpnOptionsInitializer : IVpnOptionsInitializer, IDisposable
    {
        /// <summary>
        /// Each of the six dependencies is checked with Check.NotNull and stored. No values are
        /// written and no events are attached until Initialize.
        /// </summary>
        public VpnOptionsInitializer(
            [NotNull] IBandwidthService bandwidthService,
            [NotNull] IVelbelorVpnOptions velbelorVpnOptions,
            [NotNull] INetworkChangePropertiesProvider networkChangePropertiesProvider,
            [NotNull] IUserSettingsService userSettingsService,
            [NotNull] ValueProviderAggregator valueProviderAggregator,
            [NotNull] IFirewall firewall)
        {
            BandwidthService = Check.NotNull(bandwidthService, nameof(bandwidthService));
            VelbelorVpnOptions = Check.NotNull(velbelorVpnOptions, nameof(velbelorVpnOptions));
            NetworkChangePropertiesProvider = Check.NotNull(networkChangePropertiesProvider, nameof(networkChangePropertiesProvider));
            UserSettingsService = Check.NotNull(userSettingsService, nameof(userSettingsService));
            ValueProviderAggregator = Check.NotNull(valueProviderAggregator, nameof(valueProviderAggregator));
            Firewall = Check.NotNull(firewall, nameof(firewall));
        }

        /// <summary>
        /// Get-only, so each is assigned once in the constructor and the same objects are used by
        /// Initialize, Dispose and the handlers.
        /// </summary>
        private IBandwidthService BandwidthService { get; }
        private IVelbelorVpnOptions VelbelorVpnOptions { get; }
        private INetworkChangePropertiesProvider NetworkChangePropertiesProvider { get; }
        private IUserSettingsService UserSettingsService { get; }
        private ValueProviderAggregator ValueProviderAggregator { get; }
        private IFirewall Firewall { get; }

        /// <summary>
        /// Calling this twice attaches every handler twice, so each change is then applied twice,
        /// and one Dispose removes only one copy of each.
        /// </summary>
        public void Initialize()
        {
            // These three get proxies built from the settings objects. Unlike the other settings,
            // no change handler is attached for them here.
            VelbelorVpnOptions.PreventIPLeaks = Valuable.CreateProxy(UserSettingsService.PreventIPLeaks);
            VelbelorVpnOptions.ExcludeDomains = Valuable.CreateProxy(UserSettingsService.ExcludeDomains);
            VelbelorVpnOptions.ExcludedDomainsList = Valuable.CreateProxy(UserSettingsService.ExcludedDomainsList);

            // Current values are copied now. The handlers attached just below keep the provider in
            // step afterwards.
            NetworkChangePropertiesProvider.TurnOnForSafeHotspots = UserSettingsService.TurnOnForSafeHotspots.Value;
            NetworkChangePropertiesProvider.TurnOnForUnsafeHotspots = UserSettingsService.TurnOnForUnsafeHotspots.Value;
            NetworkChangePropertiesProvider.TurnOnForOtherNetworks = UserSettingsService.TurnOnForOtherNetworks.Value;

            UserSettingsService.TurnOnForSafeHotspots.ValueChanged += HandleTurnOnForSafeHotspotsValueChanged;
            UserSettingsService.TurnOnForUnsafeHotspots.ValueChanged += HandleTurnOnForUnsafeHotspotsValueChanged;
            UserSettingsService.TurnOnForOtherNetworks.ValueChanged += HandleTurnOnForOtherNetworksValueChanged;

            // Auto-connect is disabled only when the state equals Reached100Limit, and any other
            // state enables it. For example, Reached100Limit gives IsEnabled false, and every
            // other value gives true.
            NetworkChangePropertiesProvider.IsEnabled = BandwidthService.BandwidthLimitState != BandwidthLimitState.Reached100Limit;
            BandwidthService.BandwidthLimitStateChanged += HandleBandwidthLimitStateChanged;

            // Written before subscribing, so the aggregator already holds the current value when
            // the first change arrives.
            ValueProviderAggregator.ReconnectAutomatically.Value = UserSettingsService.ReconnectAutomatically.Value;
            UserSettingsService.ReconnectAutomatically.ValueChanged += HandleReconnectAutomaticallyValueChanged;

            // The kill switch likewise: the value the VPN commands read and the firewall's.
            ValueProviderAggregator.KillSwitchEnabled.Value = UserSettingsService.KillSwitch.Value;
            Firewall.KillSwitch = UserSettingsService.KillSwitch.Value;
            UserSettingsService.KillSwitch.ValueChanged += HandleKillSwitchValueChanged;
        }

        /// <summary>
        /// Unsubscribes exactly the handlers Initialize attached. It does not undo the values
        /// already written to the provider, aggregator or firewall.
        /// </summary>
        public void Dispose()
        {
            UserSettingsService.TurnOnForSafeHotspots.ValueChanged -= HandleTurnOnForSafeHotspotsValueChanged;
            UserSettingsService.TurnOnForUnsafeHotspots.ValueChanged -= HandleTurnOnForUnsafeHotspotsValueChanged;
            UserSettingsService.TurnOnForOtherNetworks.ValueChanged -= HandleTurnOnForOtherNetworksValueChanged;

            BandwidthService.BandwidthLimitStateChanged -= HandleBandwidthLimitStateChanged;

            UserSettingsService.ReconnectAutomatically.ValueChanged -= HandleReconnectAutomaticallyValueChanged;
            UserSettingsService.KillSwitch.ValueChanged -= HandleKillSwitchValueChanged;
        }

        /// <summary>
        /// Each of these handlers copies the event's new value straight into the matching provider
        /// property, without comparing it to the old one.
        /// </summary>
        private void HandleTurnOnForSafeHotspotsValueChanged(object sender, ValueEventArgs<bool> e)
        {
            NetworkChangePropertiesProvider.TurnOnForSafeHotspots = e.Value;
        }

        private void HandleTurnOnForUnsafeHotspotsValueChanged(object sender, ValueEventArgs<bool> e)
        {
            NetworkChangePropertiesProvider.TurnOnForUnsafeHotspots = e.Value;
        }

        private void HandleTurnOnForOtherNetworksValueChanged(object sender, ValueEventArgs<bool> e)
        {
            NetworkChangePropertiesProvider.TurnOnForOtherNetworks = e.Value;
        }

        /// <summary>
        /// Uses the same Reached100Limit comparison as Initialize, so the initial state and later
        /// updates follow one rule.
        /// </summary>
        private void HandleBandwidthLimitStateChanged(object sender, ValueEventArgs<BandwidthLimitState> e)
        {
            NetworkChangePropertiesProvider.IsEnabled = e.Value != BandwidthLimitState.Reached100Limit;
        }

        private void HandleReconnectAutomaticallyValueChanged(object sender, ValueEventArgs<bool> e)
        {
            ValueProviderAggregator.ReconnectAutomatically.Value = e.Value;
        }

        /// <summary>
        /// Updates the aggregator and then the firewall, the same order Initialize uses, so both
        /// always receive the same kill switch value.
        /// </summary>
        private void HandleKillSwitchValueChanged(object sender, ValueEventArgs<bool> e)
        {
            ValueProviderAggregator.KillSwitchEnabled.Value = e.Value;
            Firewall.KillSwitch = e.Value;
        }
    }
}
