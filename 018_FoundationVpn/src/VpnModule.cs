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
	/// The VPN services of the product (what VpnComponent, VpnCommonComponent and HydraModule compose): the session
	/// events and network state, the commands and the session manager, the hydra protocol, and the
	/// shared values they read, at their defaults unless the product registered its own.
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
				values.Register(KnownValues.NetworkInterfaceName, Valuable.Create(string.Empty));
				values.Register(typeof(TunnelSession<>).GetKeyName("sessionTerminationReason"), Valuable.Create<Reason>(null));
				// What the automatic connect, reconnect and disconnect conditions read.
				values.Register("VpnSettingsEnabled", Valuable.Create(Bool.True));
				values.Register("HandleUnexpectedBrake", Valuable.Create(Bool.True));
			}

			// One TunnelStateManager serves the session events and the network state.
			registrar.RegisterSingleton(new[] { typeof(INetworkStateAwareness), typeof(IVpnSessionEvents), typeof(INotifyVpnSessionEvents) }, typeof(TunnelStateManager));
			registrar.AppendContainerScopeService<TrafficDivertedValuableUpdateService>();
			registrar.AppendContainerScopeService<VpnSessionIdTrackingService>();
			registrar.RegisterSingleton<IVpnSessionStatistics, VpnSessionStatistics>();
			registrar.RegisterSingleton<ILastConnectionInfoService, LastConnectionInfoService>();
			registrar.RegisterSingleton<ICurrentConnectionInfoService, CurrentConnectionInfoService>();
			registrar.RegisterSingleton(new[] { typeof(INetworkAdapterInfoService), typeof(ITunnelConnectionInfo) }, typeof(NetworkAdapterInfoService));
			registrar.RegisterSingleton(new[] { typeof(Foundation.Common.Networking.ISocketFactory), typeof(ISocketFactoryRegistrar) }, typeof(SocketFactoryRegistry));

			registrar.RegisterSingleton(new[] { typeof(IVpnSessionManager), typeof(IVpnStateInfo) }, typeof(VpnSessionManager));
			registrar.RegisterSingleton<IReportFactory, ReportFactory>();
			registrar.RegisterSingleton<ConnectionEventsTracker>();
			registrar.RegisterSingleton<NetworkAvailability>();
			registrar.RegisterSingleton<IServiceConfigurationDiscoverer<ReachabilityDomains>, ReachabilityDomainsDiscoverer>();

			registrar.RegisterSingleton<IVpnConnectCommand, VpnConnectCommand>();
			registrar.RegisterSingleton<IVpnDisconnectCommand, VpnDisconnectCommand>();
			registrar.RegisterSingleton<Commands.IVpnReconnectCommand, VpnReconnectCommand>();
			registrar.RegisterSingleton<IVpnConnectionConfigurator, VpnConnectionConfigurator>();
			registrar.RegisterSingleton<IVpnPlatformOptionsProvider, VpnPlatformOptionsProvider>();

			registrar.AppendToSingletonCollection<IVpnProtocol, HydraProtocol>();
			registrar.RegisterSingleton<IHydraConfigurationFactory, HydraConfigurationFactory>();
			registrar.RegisterSingleton<IHydraConsumeFirewallRules, HydraFirewallModule>();
			registrar.RegisterSingleton<IAuthorizationStringBuilderFactory, AuthorizationStringBuilderFactory>();
			registrar.RegisterSingleton<Foundation.Common.Networking.INetworkInterfaceCatalog, Foundation.Common.Networking.NetworkInterfaceCatalog>();
			registrar.RegisterSingleton(new[] { typeof(IPrimaryNetworkInformation), typeof(IPrimaryNetworkInterfaceProvider) }, typeof(PrimaryNetworkInformation));
			registrar.RegisterSingleton<Foundation.Networking.INetworkConnectivityProvider, NetworkConnectivityProvider>();

			// Backend mode (partner or consumer) of the connected server, and the latency and load
			// checks of the locations.
			registrar.RegisterSingleton<IServiceConfigurationDiscoverer<ServerVersionCheckSettings>, ServerVersionCheckSettingsDiscoverer>();
			registrar.RegisterSingleton<IServerVersionCheckParameters, ServerVersionCheckParameters>();
			registrar.RegisterSingleton<IServerVersionChecker, ServerVersionChecker>();
			registrar.RegisterSingleton<IBackendModeProvider, BackendModeProvider>();
			registrar.RegisterSingleton(new[] { typeof(ILatencyCheckerParameters), typeof(ILatencyCheckerParametersInternal) }, typeof(DefaultLatencyCheckerParameters));
			registrar.RegisterSingleton<ILatencyChecker, LatencyChecker>();
			registrar.RegisterSingleton<IServerLoadParameters, ServerLoadParameters>();
			registrar.RegisterSingleton<IServerLoadChecker, ServerLoadChecker>();

			// What VpnCommonComponent registers of the diagnostics that are built.
			registrar.RegisterSingleton<IConnectedVpnDetectionService, ConnectedVpnDetectionService>();
			registrar.RegisterSingleton<IVpnDetectionService, VpnDetectionService>();

			// The service discovery (locations and settings) and the event bus its discoverers take.
			new ServiceDiscoveryModule().Register(registrar);
			registrar.RegisterSingleton<Foundation.Vpn.Auto.Connect.IAutoConnectPropertiesProvider, Foundation.Vpn.Auto.Connect.AutoConnectPropertiesProvider>();
			registrar.RegisterSingleton<Foundation.Common.Events.IEventBus, Foundation.Common.Events.EventBus>();

			// Automatic connect, reconnect and disconnect on network changes and unexpected drops
			// (what VpnComponent registers): the product starts VpnAutoConnectDisconnectService,
			// which runs them on its own queue.
			registrar.RegisterSingleton<ITaskQueue, TaskQueue>();
			registrar.RegisterSingleton<IAutoConfigurationEvents, AutoConfigurationEvents>();
			registrar.RegisterSingleton<Foundation.Common.Networking.INetworkSecurityService, Foundation.Common.Networking.NetworkSecurityService>();
			registrar.RegisterSingleton<IVpnAutoConnectDisconnectExecutor, VpnAutoConnectDisconnectExecutor>();
			registrar.AppendToSingletonCollection<IVpnAutoConnectCondition, NetworkInterfaceChangedCondition>();
			registrar.AppendToSingletonCollection<IVpnAutoConnectCondition, VpnIsDisconnectedCondition>();
			registrar.AppendToSingletonCollection<IVpnAutoReconnectCondition, AutomaticReconnectCondition>();
			registrar.AppendToSingletonCollection<IVpnAutoDisconnectCondition, AutomaticDisconnectCondition>();
			registrar.AppendToSingletonCollection<IVpnAutoConnectDisconnectTrigger, NetworkInterfaceChangedTrigger>();
			registrar.AppendToSingletonCollection<IVpnAutoConnectDisconnectTrigger, UnexpectedConnectionBrakeDisconnectTrigger>();
		}
	}
}
