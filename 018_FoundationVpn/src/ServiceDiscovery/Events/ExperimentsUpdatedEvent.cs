/*
 * Event object that hands an Experiments value to its handlers; the value is stored once at
 * construction, passed through Check.NotNull, and exposed read-only.
 */
using Foundation.Annotations;
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.Events
{
    public sealed class ExperimentsUpdatedEvent : EventBase
    {
        private readonly Experiments _experiments;

        internal ExperimentsUpdatedEvent(Experiments experiments)
        {
            _experiments = Check.NotNull(experiments, nameof(experiments));
        }

        public Experiments Experiments => _experiments;
    }
}
