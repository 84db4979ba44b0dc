/*
 * Wraps an update-app configuration in an event: the constructor stores the argument's
 * Check.NotNull result, and Configuration returns that stored instance, which can't be reassigned
 * afterward.
 */
using Foundation.Annotations;
using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery.Update;

namespace Foundation.Vpn.ServiceDiscovery.Events
{
    public sealed class UpdateAppConfigurationUpdatedEvent : EventBase
    {
        private readonly UpdateAppConfiguration _configuration;
        
        public UpdateAppConfigurationUpdatedEvent([NotNull] UpdateAppConfiguration configuration)
        {
            _configuration = Check.NotNull(configuration, nameof(configuration));
        }

        public UpdateAppConfiguration Configuration => _configuration;
    }
}
