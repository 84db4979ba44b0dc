/*
 * Event that carries updated ServerLoadSettings. Because Check.NotNull rejects null, Settings
 * never returns null.
 */
using Foundation.Annotations;
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.Events
{
    public sealed class ServerLoadSettingsUpdatedEvent : EventBase
    {
        private readonly ServerLoadSettings _settings;

        public ServerLoadSettingsUpdatedEvent([NotNull] ServerLoadSettings settings)
        {
            _settings = Check.NotNull(settings, nameof(settings));
        }

        public ServerLoadSettings Settings => _settings;
    }
}
