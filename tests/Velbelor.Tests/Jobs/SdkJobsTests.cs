using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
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
using Velbelor.Windows.Rpc;
using Velbelor.Windows.Sdk.Tracking;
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
		public async Task ConnectRunsTheSessionThroughTheBackgroundServiceUpToItsEngineLaunch()
		{
			var states = new List<VpnState>();
			var info = mClient.Container.Resolve<IVpnStateInfo>();
			info.StateChanged += ( s, e ) => states.Add( e.Value );

			// The session's hydra protocol asks the background service (its ManagementService, in
			// process) for the engine; the service stops at the bitness of the client process
			// (IsWow64Process, Windows-only), before it starts hydra.exe.
			var refused = await Assert.ThrowsAsync<InvalidOperationException>( () => mClient.Container.Resolve<IVpnConnectCommand>().ConnectToAsync( "hydra", "DE", new Reason( "test", Reason.ReasonTrigger.Unknown ) ) );

			var fault = Assert.IsType<FaultException<GenericFault>>( refused.InnerException );
			Assert.Equal( nameof( EntryPointNotFoundException ), fault.Detail.Type );
			Assert.Equal( new[] { VpnState.Connecting, VpnState.Disconnected }, states.ToArray() );
			Assert.Equal( VpnState.Disconnected, info.State );
		}

		[Fact]
		public async Task TrackedEventReachesTheEventSink()
		{
			var appStart = DataContract.Create<IAppStartEvent>();
			appStart.Reason = "jobs-test";

			mClient.Container.Resolve<IMetaEventTracker>().Track( appStart );
			await mClient.Container.Resolve<IEventQueue>().Flush();

			Assert.True( mClient.Backend.Records.TryGetValue( "gpr", out var records ) );
			Assert.Contains( records, r => r.Contains( "app_start" ) && r.Contains( "jobs-test" ) );
		}
	}
}
