/*
 * Event that carries updated LatencyCheckerSettings. The constructor rejects null through
 * Check.NotNull, so Settings always holds the instance it was given.
 */
using Foundation.Annotations;
using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery.LatencyChecker;

namespace Foundation.Vpn.ServiceDiscovery.Events
{
    public sealed class LatencyCheckerSettingsUpdatedEvent : EventBase
    {
        private readonly LatencyCheckerSettings _settings;

        public LatencyCheckerSettingsUpdatedEvent([NotNull] LatencyCheckerSettings settings)
        {
            _settings = Check.NotNull(settings, nameof(settings));
        }

        public LatencyCheckerSettings Settings => _settings;
    }
}
