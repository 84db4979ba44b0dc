/*
 * Specializes the generic service configuration discoverer for UpdateInfo. It supplies the update
 * section key and UpdateInfo.Default as its default value.
 */
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Foundation.Annotations;
using Foundation.Common.Diagnostics;
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery.Update
{
    /// <summary>
    /// Discovers the current update service configuration.
    /// </summary>
    internal sealed class UpdateInfoDiscoverer : ServiceConfigurationDiscoverer<UpdateInfo>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UpdateInfoDiscoverer(IServiceDiscoverySource serviceDiscoverySource, [NotNull] IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override UpdateInfo DefaultConfiguration
        {
            // Every read returns the same static UpdateInfo.Default: not critical, version 0.0,
            // size 0, empty hash and null Uri. Changes made through its internal setters would be
            // seen by every caller.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return UpdateInfo.Default; }
        }

        protected override string SectionKey
        {
            // The section key is the update root element name.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return ConfigurationElements.Update.Root; }
        }
    }
}
