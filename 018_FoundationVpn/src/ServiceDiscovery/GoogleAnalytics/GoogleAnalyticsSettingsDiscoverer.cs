/*
 * Connects the google_analytics section to the shared discoverer base, falling back to analytics
 * turned off.
 */
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.GoogleAnalytics
{
    internal sealed class GoogleAnalyticsSettingsDiscoverer : ServiceConfigurationDiscoverer<GoogleAnalyticsSettings>
    {
        public GoogleAnalyticsSettingsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override GoogleAnalyticsSettings DefaultConfiguration
        {
            // Returns the one shared Default instance, whereas the bandwidth and experiments
            // discoverers build a new default on each read.
            get { return GoogleAnalyticsSettings.Default; }
        }

        protected override string SectionKey
        {
            get { return "google_analytics"; }
        }
    }
}
