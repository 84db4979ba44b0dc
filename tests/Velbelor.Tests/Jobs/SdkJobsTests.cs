using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Foundation.Vpn;
using Foundation.Vpn.Commands;
using Foundation.Vpn.Common;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.VirtualLocations;
using Prism.Ioc;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Sdk.Tracking;
using Velbelor.Windows.Services.Kochava;
using Velbelor.Windows.Services.SessionStatistics;
using Xunit;

namespace Velbelor.Tests.Jobs
{
	/// <summary>The jobs of the SDK registry, through what SdkModule puts in the client's container.</summary>
	[Collection( "Client" )]
	public sealed class SdkJobsTests
	{
		readonly ClientFixture mClient;

		public SdkJobsTests( ClientFixture client ) => mClient = client;

		[Fact]
		public async Task LocationsComeFromTheBackendsDiscovery()
		{
			var discoverer = mClient.Container.Resolve<IServiceConfigurationDiscoverer<VirtualLocationsSettings>>();

			var settings = await discoverer.QueryConfigurationAsync( VpnLocation.Any, CancellationToken.None );

			Assert.Equal( new[] { "us", "de", "uk" }, settings.Locations.Select( l => l.Code ) );
		}

		[Fact]
		public async Task ConnectToTheDefaultLocationRunsTheEngine()
		{
			var states = new List<VpnState>();
			mClient.Container.Resolve<IVpnStateInfo>().StateChanged += ( s, e ) => states.Add( e.Value );
			try
			{
				// The main button with no location chosen connects to the default one.
				Assert.True( await Connect() );

				Assert.Equal( new[] { VpnState.Connecting, VpnState.Connected }, states.ToArray() );
				Assert.False( mClient.Engine.Process.HasExited );
			}
			finally
			{
				await Disconnect();
			}
		}

		[Fact]
		public async Task DisconnectEndsTheSessionAndStopsTheEngine()
		{
			await Connect();
			// The session disposes of the engine's process object once it has ended.
			var engine = Process.GetProcessById( mClient.Engine.Process.Id );
			var states = new List<VpnState>();
			mClient.Container.Resolve<IVpnStateInfo>().StateChanged += ( s, e ) => states.Add( e.Value );

			await Disconnect();

			Assert.Equal( new[] { VpnState.Disconnecting, VpnState.Disconnected }, states.ToArray() );
			Assert.True( engine.WaitForExit( 10000 ) );
		}

		[Fact]
		public async Task SessionTrafficCountersShowWhileConnectedAndZeroAtItsEnd()
		{
			var statistics = mClient.Container.Resolve<ISessionStatisticsService>();
			var counted = new TaskCompletionSource<TrafficCounters>();
			statistics.SessionCountersChanged += ( s, e ) => counted.TrySetResult( e.Value );
			try
			{
				await Connect();

				// The session polls the engine's counters every five seconds.
				Assert.Same( counted.Task, await Task.WhenAny( counted.Task, Task.Delay( 15000 ) ) );
				Assert.True( counted.Task.Result.Rx > 0 && counted.Task.Result.Tx > 0 );
			}
			finally
			{
				await Disconnect();
			}
			Assert.Equal( TrafficCounters.Zero, statistics.SessionCounters );
		}

		Task<bool> Connect() => mClient.Container.Resolve<IVpnConnectCommand>().ConnectToAsync( "hydra", VpnLocation.Default.Code, new Reason( "m_ui", Reason.ReasonTrigger.Unknown ) );

		Task Disconnect() => mClient.Container.Resolve<IVpnDisconnectCommand>().DisconnectAsync( new Reason( "m_ui", Reason.ReasonTrigger.Unknown ) );

		[Fact]
		public async Task TrackedEventReachesTheEventSink()
		{
			var appStart = DataContract.Create<IAppStartEvent>();
			appStart.Reason = "jobs-test";

			mClient.Container.Resolve<IMetaEventTracker>().Track( appStart );
			await mClient.Container.Resolve<IEventQueue>().Flush();

			Assert.True( mClient.Backend.Records.TryGetValue( "gpr", out var records ) );
			Assert.Contains( records, r => r.Contains( "app_start" ) && r.Contains( "jobs-test" ) );
			// The install's track at the start (Kochava) is done once the tracker takes it (the client's storage outlives a run).
			mClient.Container.Resolve<IDataContainer>().Write( "KochavaTrack", false );
			Assert.True( await mClient.Container.Resolve<IKochavaService>().TryTrackAsync() );
		}
	}
}
