/*
 * Specializes the generic service configuration discoverer for TrackingSettings. It hands the
 * discovery source and event bus to the base class, and supplies a default value and the key of
 * its configuration section.
 */
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Foundation.Annotations;
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.Tracking
{
    /// <summary>
    /// Discovers the current tracking settings.
    /// </summary>
    internal sealed class TrackingSettingsDiscoverer : ServiceConfigurationDiscoverer<TrackingSettings>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TrackingSettingsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, [NotNull] IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override TrackingSettings DefaultConfiguration
        {
            // Each read builds a new TrackingSettings, so no two callers get the same default
            // instance.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return new TrackingSettings(); }
        }

        protected override string SectionKey
        {
            // The section key is the root element name under
            // ConfigurationElements.TrackingSettings.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return ConfigurationElements.TrackingSettings.Root; }
        }
    }
}
