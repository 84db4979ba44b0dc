/*
 * Plugs ServerLoadSettings into the generic ServiceConfigurationDiscoverer by giving its
 * configuration section key and its fallback value. The constructor only forwards its two
 * dependencies to the base class.
 */
using System.Runtime.CompilerServices;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.ServerLoad
{
    internal sealed class ServerLoadSettingsDiscoverer : ServiceConfigurationDiscoverer<ServerLoadSettings>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServerLoadSettingsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, Foundation.Common.Events.IEventBus eventBus) : base(serviceDiscoverySource, eventBus) { }

        /// <summary>
        /// Returns the single shared ServerLoadSettings.Default instance each time.
        /// </summary>
        public override ServerLoadSettings DefaultConfiguration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ServerLoadSettings.Default; }
        }

        protected override string SectionKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Strings.GetString(Strings.VpnServiceDiscoveryConfigurationSection.SERVER_LOAD); }
        }
    }
}
