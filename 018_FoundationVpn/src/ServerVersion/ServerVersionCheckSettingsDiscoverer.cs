using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.ServerVersion
{
	/// <summary>
	/// Where the server version is asked, from its discovery section.
	/// </summary>
	internal sealed class ServerVersionCheckSettingsDiscoverer : ServiceConfigurationDiscoverer<ServerVersionCheckSettings>
	{
		public ServerVersionCheckSettingsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, Foundation.Common.Events.IEventBus eventBus) : base(serviceDiscoverySource, eventBus) { }

		public override ServerVersionCheckSettings DefaultConfiguration => ServerVersionCheckSettings.Default;

		protected override string SectionKey => "server_version_check";
	}
}
