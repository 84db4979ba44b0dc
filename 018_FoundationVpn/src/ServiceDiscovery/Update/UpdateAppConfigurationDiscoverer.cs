/*
 * Reuses the base class's query, fallback and change-notification logic for the update app
 * configuration. It only fixes the section key to SectionKeys.UpdateInformation and the fallback
 * value to UpdateAppConfiguration.Default.
 */
using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Internal.Providers.Web;

namespace Foundation.Vpn.ServiceDiscovery.Update
{
    internal sealed class UpdateAppConfigurationDiscoverer : ServiceConfigurationDiscoverer<UpdateAppConfiguration>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UpdateAppConfigurationDiscoverer(IServiceDiscoverySource serviceDiscoverySource,
            IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        /// <summary>
        /// Returned when the section cannot be fetched or deserialized.
        /// </summary>
        public override UpdateAppConfiguration DefaultConfiguration
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return UpdateAppConfiguration.Default; }
        }

        /// <summary>
        /// Both on-demand queries and pushed sections are matched on this key, which is named
        /// differently from the entity type.
        /// </summary>
        protected override string SectionKey
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return SectionKeys.UpdateInformation; }
        }
    }
}
