using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Threading;
using Foundation.Composition;
using Foundation.Networking;
using Foundation.Networking.Wireless;
using Foundation.Vpn.Auto;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.Auto.Disconnect;
using Foundation.Vpn.Auto.Reconnect;
using Foundation.Vpn.Auto.Triggers;
using Foundation.Vpn.Commands;
using Foundation.Vpn.Commands.Internal;
using Foundation.Vpn.BackendMode;
using Foundation.Vpn.Common;
using Foundation.Vpn.Diagnostics;
using Foundation.Vpn.Hydra;
using Foundation.Vpn.Identity;
using Foundation.Vpn.Internal;
using Foundation.Vpn.Latency;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Reporting;
using Foundation.Vpn.Reporting.Internal;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServerLoad;
using Foundation.Vpn.ServerVersion;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Reachability;
using Foundation.Vpn.ServiceDiscovery.ServerVersion;

namespace Foundation.Vpn
{
	/// <summary>
	/// The VPN services of the product: VpnComponent (with VpnCommonComponent), and beside it the hydra
	/// protocol, the configurator, the service discovery and what they take, and the shared values they
	/// read, at their defaults unless the product registered its own.
	/// </summary>
	public sealed class VpnModule : IServiceModule
	{
		public void Register(IServiceRegistrar registrar)
		{
			Check.NotNull(registrar, nameof(registrar));

			if (registrar is IValueProviderRegistrar values)
			{
				values.Register(ValueKeys.VpnState.IsTrafficDiverted, Valuable.Create(Bool.False));
				values.Register(VpnValueProviderKeys.VirtualLocation, Valuable.Create(VpnLocation.Default.Code));
				values.Register(CommandCatalog.Vpn.VpnProtocol, Valuable.Create(HydraProtocol.ProtocolName));
				values.Register(VpnConstants.VpnValueKeys.Success, Valuable.Create(Bool.False));
				values.Register(KnownValues.KillSwitchEnabled, Valuable.Create(Bool.False));
				values.Register(VpnValueProviderKeys.WasConnected, Valuable.Create(Bool.False));
				values.Register(VpnValueProviderKeys.SessionId, Valuable.Create<GuidObject>(default));
				values.Register("BlockFilterState", Valuable.Create(Bool.False));
				values.Register(KnownValues.BackendMode, Valuable.Create(VpnBackendModeState.None));
				values.Register(typeof(TunnelSession<>).GetKeyName("sessionTerminationReason"), Valuable.Create<Reason>(null));
				// What the automatic connect, reconnect and disconnect conditions read.
				values.Register("VpnSettingsEnabled", Valuable.Create(Bool.True));
				values.Register("HandleUnexpectedBrake", Valuable.Create(Bool.True));
			}

			// The session events, network state, commands, session manager, reports, checks, automatic
			// connect/disconnect and their container scope services come from the product's VpnComponent.
			new VpnComponent((IValueProviderRegistrar)registrar).Register(registrar);

			registrar.RegisterSingleton<IServiceConfigurationDiscoverer<ReachabilityDomains>, ReachabilityDomainsDiscoverer>();
			registrar.RegisterSingleton<IVpnConnectionConfigurator, VpnConnectionConfigurator>();
			registrar.RegisterSingleton<IVpnPlatformOptionsProvider, VpnPlatformOptionsProvider>();

			registrar.AppendToSingletonCollection<IVpnProtocol, HydraProtocol>();
			registrar.RegisterSingleton<IHydraConfigurationFactory, HydraConfigurationFactory>();
			registrar.RegisterSingleton<IHydraConsumeFirewallRules, HydraFirewallModule>();
			registrar.RegisterSingleton<Foundation.Common.Networking.INetworkInterfaceCatalog, Foundation.Common.Networking.NetworkInterfaceCatalog>();
			registrar.RegisterSingleton(new[] { typeof(IPrimaryNetworkInformation), typeof(IPrimaryNetworkInterfaceProvider) }, typeof(PrimaryNetworkInformation));
			registrar.RegisterSingleton<Foundation.Networking.INetworkConnectivityProvider, NetworkConnectivityProvider>();
			// The DNS cache that VpnComponent's FlushDnsOnConnectService clears (the product's NetworkingModule, which is out, registers it).
			registrar.RegisterSingleton<Foundation.Common.Networking.DomainName.IDnsCacheService, Foundation.Common.Networking.DomainName.Internal.DnsCacheService>();
			registrar.RegisterSingleton<IServiceConfigurationDiscoverer<ServerVersionCheckSettings>, ServerVersionCheckSettingsDiscoverer>();

			// The service discovery (locations and settings) and the event bus its discoverers take.
			new ServiceDiscoveryModule().Register(registrar);
			registrar.RegisterSingleton<Foundation.Common.Events.IEventBus, Foundation.Common.Events.EventBus>();

			// What the automatic connect, reconnect and disconnect of VpnComponent take: they run on
			// their own queue.
			registrar.RegisterSingleton<ITaskQueue, TaskQueue>();
			registrar.RegisterSingleton<IAutoConfigurationEvents, AutoConfigurationEvents>();
			registrar.RegisterSingleton<Foundation.Common.Networking.INetworkSecurityService, Foundation.Common.Networking.NetworkSecurityService>();
		}
	}
}
