/*
 * Event object that hands GoogleAnalyticsSettings to its handlers; the settings are passed through
 * Check.NotNull once at construction and exposed read-only through the Settings property
 * afterwards.
 */
using Foundation.Annotations;
using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;

namespace Foundation.Vpn.ServiceDiscovery.Events
{
    public sealed class GoogleAnalyticsSettingsUpdatedEvent : EventBase
    {
        private readonly GoogleAnalyticsSettings _settings;

        internal GoogleAnalyticsSettingsUpdatedEvent(GoogleAnalyticsSettings settings)
        {
            _settings = Check.NotNull(settings, nameof(settings));
        }

        public GoogleAnalyticsSettings Settings => _settings;
    }
}
