/*
 * Event that carries an updated InterfaceConfig. Because Check.NotNull rejects null, Config is
 * never null.
 */
using Foundation.Annotations;
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.Events
{
    public sealed class InterfaceConfigUpdatedEvent : EventBase
    {
        private readonly InterfaceConfig _config;

        public InterfaceConfigUpdatedEvent([NotNull] InterfaceConfig config)
        {
            _config = Check.NotNull(config, nameof(config));
        }

        public InterfaceConfig Config => _config;
    }
}
