/*
 * Plugs NativeCrashReportSettings into the generic ServiceConfigurationDiscoverer by giving its
 * configuration section key and its fallback value. The constructor only forwards the discovery
 * source and event bus to the base class.
 */
using System.Runtime.CompilerServices;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.NativeCrashReport
{
    internal sealed class NativeCrashReportSettingsDiscoverer : ServiceConfigurationDiscoverer<NativeCrashReportSettings>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NativeCrashReportSettingsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, Foundation.Common.Events.IEventBus eventBus) : base(serviceDiscoverySource, eventBus) { }

        /// <summary>
        /// Calls GetDefault on each read, so each caller gets its own new instance, unlike the
        /// shared Default used for the latency settings.
        /// </summary>
        public override NativeCrashReportSettings DefaultConfiguration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return NativeCrashReportSettings.GetDefault(); }
        }

        protected override string SectionKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Strings.GetString(Strings.VpnServiceDiscoveryConfigurationSection.NATIVE_CRASH_REPORT); }
        }
    }
}
