/*
 * Turns settings found by the Gpr and tracking discoverers into the forms this service returns,
 * and relays Gpr updates over the event bus. Gpr settings are mapped so that bypass endpoints
 * become backup URLs and direct endpoints become primary URLs. Building the service subscribes it
 * to GprSettingsUpdatedEvent, and each such event is converted and republished as
 * GprSettingsDataUpdatedEvent. Disposing the service releases that subscription.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Foundation.Common.Events;
using Foundation.Common.Threading;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Events;

using Calnoren.Common.Rpc;
using Calnoren.Service.Common;
using Calnoren.Service.Backend.Events;


namespace WelraTia.Vpn.ServiceDiscovery
{
    internal sealed class SdConfigService : ISdConfigService, IDisposable
    {
        private readonly ISubscription _subscription;

        private readonly IGprSettingsDiscoverer _gprSettingsDiscoverer;

        private readonly ITrackingSettingsDiscoverer _trackingSettingsDiscoverer;

        private readonly IEventBus _eventBus;

        public SdConfigService(IGprSettingsDiscoverer gprSettingsDiscoverer, ITrackingSettingsDiscoverer trackingSettingsDiscoverer, IEventBus eventBus)
        {
            _gprSettingsDiscoverer = gprSettingsDiscoverer ?? throw new ArgumentNullException(nameof(gprSettingsDiscoverer));
            _trackingSettingsDiscoverer = trackingSettingsDiscoverer ?? throw new ArgumentNullException(nameof(trackingSettingsDiscoverer));
            _eventBus = eventBus ?? throw new ArgumentNullException(nameof(eventBus));

            // This runs after the field checks because GetEventBus reads _eventBus, so a null bus
            // throws before any subscription is made.
            _subscription = GetEventBus().Subscribe<GprSettingsUpdatedEvent>(OnGprSettingsUpdated);
        }

        private IGprSettingsDiscoverer GetGprSettingsDiscoverer()
        {
            return _gprSettingsDiscoverer;
        }

        private ITrackingSettingsDiscoverer GetTrackingSettingsDiscoverer()
        {
            return _trackingSettingsDiscoverer;
        }

        private IEventBus GetEventBus()
        {
            return _eventBus;
        }

        /// <summary>
        /// Both endpoint lists are copied into new arrays, so the result does not share a
        /// collection with the discovered settings; a null settings argument throws
        /// NullReferenceException.
        /// </summary>
        private static GprSettingsData ToGprSettingsData(GprSettings settings)
        {
            return new GprSettingsData
            {
                BackupUrls = settings.Endpoints.Bypass.ToArray(),
                PrimaryUrls = settings.Endpoints.Direct.ToArray()
            };
        }

        public GprSettingsData GetDefaultGprSettings()
        {
            return ToGprSettingsData(GetGprSettingsDiscoverer().GetDefaultGprSettings());
        }

        public async Task<GprSettingsData> QueryGprSettings()
        {
            GprSettings settings = await GetGprSettingsDiscoverer().QueryGprSettings();

            return ToGprSettingsData(settings);
        }

        public async Task<TrackingSettings> QueryTrackingSettings()
        {
            await ContextEx.SwitchToThreadPool();

            return await GetTrackingSettingsDiscoverer().QueryTrackingSettings();
        }

        /// <summary>
        /// The same mapping as the query methods is used, so subscribers of the republished event
        /// see the same URL split as callers of QueryGprSettings.
        /// </summary>
        private async Task OnGprSettingsUpdated(GprSettingsUpdatedEvent evt)
        {
            GprSettingsData data = ToGprSettingsData(evt.Settings);

            await GetEventBus().PublishAsync(new GprSettingsDataUpdatedEvent(data));
        }

        public void Dispose()
        {
            // This releases the subscription created in the constructor.
            _subscription.Dispose();
        }
    }
}
