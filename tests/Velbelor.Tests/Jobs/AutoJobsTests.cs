using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Composition;
using Foundation.Vpn;
using Foundation.Vpn.Auto;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.Auto.Reconnect;
using Foundation.Vpn.Auto.Triggers;
using Foundation.Vpn.Commands;
using Foundation.Vpn.Common;
using Foundation.Vpn.Hydra;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk;
using Microsoft.Win32;
using Prism.Ioc;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.Tracking;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.Location;
using Velbelor.Windows.Services.NetworkAvailability;
using Velbelor.Windows.Services.Power;
using Velbelor.Windows.Services.UserSettings;
using Velbelor.Windows.Services.VpnOptions;
using Xunit;

namespace Velbelor.Tests.Jobs
{
	/// <summary>
	/// The automatic jobs: reconnect after resume, auto-connect and auto-reconnect, and the domains
	/// excluded from the tunnel.
	/// </summary>
	[Collection( "Client" )]
	public sealed class AutoJobsTests
	{
		readonly ClientFixture mClient;

		public AutoJobsTests( ClientFixture client ) => mClient = client;

		IServiceRegistry Registry => (IServiceRegistry)typeof( ServiceRegistryFinalizer ).GetProperty( "Registry", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( mClient.Container.Resolve<IServiceRegistryFinalizer>() );

		[Fact]
		public async Task AfterResumeTheTunnelUpAtSuspendIsConnectedAgain()
		{
			var connected = new TaskCompletionSource<bool>();
			mClient.Container.Resolve<IVpnStateInfo>().StateChanged += ( s, e ) => { if( e.Value == VpnState.Connected ) connected.TrySetResult( true ); };
			// The tunnel is up at suspend and gone after it; the wait for the network adapter asks
			// the Windows routing table (GetBestInterfaceEx), which answers only on Windows.
			var tunnel = new Tunnel { IsTrafficDiverted = true };
			var power = new PowerModeService( mClient.Container.Resolve<IConnectionService>(), tunnel, mClient.Container.Resolve<ICurrentLocationService>(), new AdapterReady() );
			var handler = typeof( PowerModeService ).Assembly.GetType( "Velbelor.Windows.Services.Power.PowerModeEvents" ).GetMethod( "HandlePowerModeChanged", BindingFlags.NonPublic | BindingFlags.Static );
			power.Initialize();
			power.ReconnectAfterResume = true;
			try
			{
				handler.Invoke( null, new object[] { null, new PowerModeChangedEventArgs( PowerModes.Suspend ) } );
				tunnel.IsTrafficDiverted = false;
				handler.Invoke( null, new object[] { null, new PowerModeChangedEventArgs( PowerModes.Resume ) } );

				Assert.Same( connected.Task, await Task.WhenAny( connected.Task, Task.Delay( 60000 ) ) );
				// The session reports the connection's start with its reason.
				await mClient.Container.Resolve<IEventQueue>().Flush();
				Assert.Contains( mClient.Backend.Records["gpr"], r => Regex.IsMatch( r, "\"connection_start\",\"payload\":{[^{]*\"reason\":\"a_sleep\",\"error_code\":0," ) );
			}
			finally
			{
				power.Teardown();
				await mClient.Container.Resolve<IVpnDisconnectCommand>().DisconnectAsync( new Reason( "m_ui", Reason.ReasonTrigger.Unknown ) );
			}
		}

		[Fact]
		public void AfterResumeAReconnectThatFailsIsTriedAgain()
		{
			var tunnel = new Tunnel { IsTrafficDiverted = true };
			var connection = new FailingOnce();
			var power = new PowerModeService( connection, tunnel, mClient.Container.Resolve<ICurrentLocationService>(), new AdapterReady() );
			var handler = typeof( PowerModeService ).Assembly.GetType( "Velbelor.Windows.Services.Power.PowerModeEvents" ).GetMethod( "HandlePowerModeChanged", BindingFlags.NonPublic | BindingFlags.Static );
			power.Initialize();
			power.ReconnectAfterResume = true;
			try
			{
				handler.Invoke( null, new object[] { null, new PowerModeChangedEventArgs( PowerModes.Suspend ) } );
				tunnel.IsTrafficDiverted = false;
				handler.Invoke( null, new object[] { null, new PowerModeChangedEventArgs( PowerModes.Resume ) } );

				Assert.True( SpinWait.SpinUntil( () => connection.Starts == 2, 20000 ) );
			}
			finally
			{
				power.Teardown();
			}
		}

		[Fact]
		public void AutoConnectAndReconnectSettingsReachTheConditionsTheSdkRuns()
		{
			var settings = mClient.Container.Resolve<IUserSettingsService>();
			mClient.Container.Resolve<IVpnOptionsInitializer>().Initialize();
			var (safe, reconnect) = (settings.TurnOnForSafeHotspots.Value, settings.ReconnectAutomatically.Value);
			Assert.Contains( Registry.GetInstance<IEnumerable<IContainerScopeService>>(), s => s is VpnAutoConnectDisconnectService );
			var connectRules = Registry.GetInstance<IEnumerable<IVpnAutoConnectCondition>>().ToList();
			var reconnectRule = Registry.GetInstance<IEnumerable<IVpnAutoReconnectCondition>>().Single();
			try
			{
				settings.TurnOnForSafeHotspots.Value = true;
				settings.ReconnectAutomatically.Value = false;

				Assert.Contains( connectRules, c => c.CanConnect( VpnAutoConnectDisconnectTriggerSource.SafeWifiConnected ).Reason?.Detail == "Safe hotspots" );
				Assert.False( reconnectRule.CanReconnect( VpnAutoConnectDisconnectTriggerSource.UnexpectedDisconnect ).Result );
				settings.ReconnectAutomatically.Value = true;
				Assert.True( reconnectRule.CanReconnect( VpnAutoConnectDisconnectTriggerSource.UnexpectedDisconnect ).Result );
			}
			finally
			{
				settings.TurnOnForSafeHotspots.Value = safe;
				settings.ReconnectAutomatically.Value = reconnect;
			}
		}

		[Fact]
		public async Task ReconnectAfterTheLocationChangedConnectsToTheNewOne()
		{
			IVpnConnectionInfo restarted = null;
			mClient.Container.Resolve<IVpnSessionEvents>().SessionRestarted += ( s, e ) => restarted = e.Value;
			var location = mClient.Container.Resolve<ValueProviderAggregator>().VirtualLocation;
			var chosen = location.Value;
			try
			{
				Assert.Equal( ConnectionAttemptResult.Success, await mClient.Container.Resolve<IConnectionService>().Start( VpnLocation.Default, "m_ui" ) );
				// The location list stores a location chosen while connected here.
				location.Value = "DE";

				await Registry.GetInstance<IVpnAutoConnectDisconnectExecutor>().ExecuteReconnectAsync( new Reason( "a_network", Reason.ReasonTrigger.Unknown ), CancellationToken.None );

				Assert.Equal( "DE", restarted?.VirtualLocation.Code );
			}
			finally
			{
				location.Value = chosen;
				await mClient.Container.Resolve<IVpnDisconnectCommand>().DisconnectAsync( new Reason( "m_ui", Reason.ReasonTrigger.Unknown ) );
			}
		}

		[Fact]
		public async Task ExcludedDomainsReachTheEnginesConfiguration()
		{
			var settings = mClient.Container.Resolve<IUserSettingsService>();
			mClient.Container.Resolve<IVpnOptionsInitializer>().Initialize();
			var (exclude, list) = (settings.ExcludeDomains.Value, settings.ExcludedDomainsList.Value);
			try
			{
				settings.ExcludeDomains.Value = true;
				settings.ExcludedDomainsList.Value = new[] { new ExcludedDomain { Domain = "a.example", Excluded = true }, new ExcludedDomain { Domain = "b.example", Excluded = false } };

				// What the session does before it launches the engine.
				var builder = VpnOptions.Builder( new VpnLocation( "DE" ) );
				await Registry.GetInstance<IVpnConnectionConfigurator>().ConfigureOptions( builder, CancellationToken.None );
				var hydra = Registry.GetInstance<IEnumerable<IVpnProtocol>>().Single( p => p.Name == "hydra" );
				var attempt = (HydraConnectionAttemptInfo)await hydra.CreateConnectionAttemptAsync( Guid.NewGuid(), builder.Build(), new Reason( "test", Reason.ReasonTrigger.Unknown ) );

				Assert.Contains( "\"bypassDomains\":[\"a.example\"]", attempt.HydraConfiguration.ToString() );
			}
			finally
			{
				settings.ExcludeDomains.Value = exclude;
				settings.ExcludedDomainsList.Value = list;
			}
		}

		sealed class Tunnel : INetworkStateAwareness
		{
			public event ValueEventHandler<bool> IsTrafficDivertedChanged { add { } remove { } }

			public bool IsTrafficDiverted { get; set; }
		}

		sealed class FailingOnce : IConnectionService
		{
			public int Starts;

			public ConnectionState State => ConnectionState.Disconnected;

			public event ValueEventHandler<ConnectionState> StateChanged { add { } remove { } }

			public Task<ConnectionAttemptResult> Start( VpnLocation location, string reason ) => Task.FromResult( Interlocked.Increment( ref Starts ) == 1 ? ConnectionAttemptResult.VpnFailure : ConnectionAttemptResult.Success );

			public Task<bool> Stop( string reason ) => Task.FromResult( true );
		}

		sealed class AdapterReady : INetworkAvailabilityChecker
		{
			public bool IsNetworkAvailable => true;

			public Task<bool> WaitForPrimaryNetworkInterface( TimeSpan timeout, CancellationToken cancellationToken = default ) => Task.FromResult( true );
		}
	}
}
