using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Interop;
using Foundation.Vpn;
using Foundation.Vpn.Networking;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Update;
using Velbelor.Windows.Rpc;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.Management;
using Velbelor.Windows.Services.Updater;
using Xunit;

namespace Velbelor.Tests.ClientSdk
{
	// The client's engine launch through the background service's management channel.
	public sealed class EngineLaunchTests
	{
		[Theory]
		[InlineData( nameof( FileNotFoundException ), typeof( FileNotFoundException ) )]
		[InlineData( nameof( UnauthorizedAccessException ), typeof( UnauthorizedAccessException ) )]
		[InlineData( nameof( ExtProcException ), typeof( ExtProcException ) )]
		[InlineData( "SomethingElse", typeof( InvalidOperationException ) )]
		public async Task A_service_fault_becomes_the_exception_it_names( string faultType, Type expected )
		{
			var fault = new FaultException<GenericFault>( new GenericFault { Type = faultType, Message = "no engine" } );
			var launcher = new ServiceBasedHydraLauncher( new ExtProcConfiguration( null ), new Communication(), new Management( fault ) );

			var ex = await Assert.ThrowsAnyAsync<Exception>( () => launcher.Launch() );

			Assert.IsType( expected, ex );
			Assert.Equal( "no engine", ex.Message );
		}

		[Fact]
		public async Task The_engine_is_not_asked_for_when_the_service_does_not_start()
		{
			var channel = new Channel();
			using( var management = new ServiceManagement( new Communication( channel ), new Launcher( false ) ) )
			{
				await Assert.ThrowsAsync<ServiceManagementException>( () => management.LaunchHydra( 42 ) );
			}
			Assert.Equal( 0, channel.Calls );
		}

		[Fact]
		public async Task The_engine_launch_goes_through_the_channel_and_its_faults_reach_the_caller()
		{
			var channel = new Channel();
			using( var management = new ServiceManagement( new Communication( channel ), new Launcher( true ) ) )
			{
				var result = await management.LaunchHydra( 42 );
				Assert.Equal( "ev42", result.EventName );

				channel.Fault = new FaultException<GenericFault>( new GenericFault { Type = nameof( IOException ), Message = "busy" } );
				await Assert.ThrowsAsync<FaultException<GenericFault>>( () => management.LaunchHydra( 42 ) );
			}
		}

		[Fact]
		public async Task The_update_check_asks_the_service_to_run_the_updater_with_the_discovered_thumbprints()
		{
			var channel = new Channel();
			var updates = new Updates { Configuration = new UpdateAppConfiguration { Thumbprints = new[] { "AAAA", "BBBB" } } };
			using( var management = new ServiceManagement( new Communication( channel ), new Launcher( true ) ) )
			{
				var updater = new UpdaterService( new Network(), updates, management );
				await updater.StartUpdater( false );
				Assert.Equal( new[] { "AAAA", "BBBB" }, channel.Thumbprints.OrderBy( x => x ) );

				// Without an answer from discovery the default list (none) goes; the service's refusal stays in the service.
				updates.Configuration = null;
				channel.Fault = new FaultException<GenericFault>( new GenericFault { Type = nameof( UnauthorizedAccessException ), Message = "unsigned" } );
				await updater.StartUpdater( false );
				Assert.Empty( channel.Thumbprints );
			}
		}

		[Fact]
		public async Task A_caller_waiting_for_the_service_gets_the_channel_also_when_the_connection_drops_meanwhile()
		{
			var communication = new DroppingCommunication( new Channel() );
			var launcher = new GatedLauncher();
			using( var management = new ServiceManagement( communication, launcher ) )
			{
				var call = management.LaunchHydra( 42 );
				communication.RaiseDrop();
				Assert.True( System.Threading.SpinWait.SpinUntil( () => launcher.Launches == 2, 5000 ) );
				launcher.Gate.SetResult( true );

				Assert.Same( call, await Task.WhenAny( call, Task.Delay( 5000 ) ) );
				Assert.Equal( "ev42", call.Result.EventName );
			}
		}

		private sealed class DroppingCommunication : IServiceCommunication
		{
			private readonly IManagementChannel mChannel;

			public DroppingCommunication( IManagementChannel channel ) => mChannel = channel;

			public event EventHandler Establish { add { } remove { } }
			public event EventHandler Drop;
			public bool IsEstablished => true;
			public IManagementChannel GetChannel() => mChannel;
			public void RaiseDrop() => Drop?.Invoke( this, EventArgs.Empty );
		}

		private sealed class GatedLauncher : IServiceLauncher
		{
			public readonly TaskCompletionSource<bool> Gate = new TaskCompletionSource<bool>();
			public int Launches;

			public Task<bool> Launch()
			{
				System.Threading.Interlocked.Increment( ref Launches );
				return Gate.Task;
			}

			public bool Stop() => true;
		}

		private sealed class Channel : IManagementChannel
		{
			public int Calls;
			public Exception Fault;

			public Task<LaunchHydraResult> LaunchHydra( int clientProcessId )
			{
				Calls++;
				return Fault != null ? Task.FromException<LaunchHydraResult>( Fault ) : Task.FromResult( new LaunchHydraResult { EventName = "ev" + clientProcessId } );
			}

			public string[] Thumbprints;

			public Task<int> LaunchUpdater( bool waitForExit, string[] thumbprints )
			{
				Thumbprints = thumbprints;
				return Fault != null ? Task.FromException<int>( Fault ) : Task.FromResult( 0 );
			}
		}

		private sealed class Updates : IServiceConfigurationDiscoverer<UpdateAppConfiguration>
		{
			public UpdateAppConfiguration Configuration;
			public event EventHandler<ValueEventArgs<UpdateAppConfiguration>> ConfigurationChanged { add { } remove { } }
			public UpdateAppConfiguration DefaultConfiguration => UpdateAppConfiguration.Default;
			public Task<UpdateAppConfiguration> QueryConfigurationAsync( VpnLocation location, System.Threading.CancellationToken token ) => Configuration != null ? Task.FromResult( Configuration ) : throw new IOException( "no discovery" );
		}

		private sealed class Network : INetworkStateAwareness
		{
			public event ValueEventHandler<bool> IsTrafficDivertedChanged { add { } remove { } }
			public bool IsTrafficDiverted => false;
		}

		internal sealed class Communication : IServiceCommunication
		{
			private readonly IManagementChannel mChannel;

			public Communication( IManagementChannel channel = null ) => mChannel = channel;

			public event EventHandler Establish { add { } remove { } }
			public event EventHandler Drop { add { } remove { } }
			public bool IsEstablished => true;
			public IManagementChannel GetChannel() => mChannel;
		}

		internal sealed class Launcher : IServiceLauncher
		{
			private readonly bool mStarts;

			public Launcher( bool starts ) => mStarts = starts;

			public Task<bool> Launch() => Task.FromResult( mStarts );
			public bool Stop() => true;
		}

		private sealed class Management : IServiceManagement
		{
			private readonly Exception mFault;

			public Management( Exception fault ) => mFault = fault;

			public Task<LaunchHydraResult> LaunchHydra( int clientId ) => Task.FromException<LaunchHydraResult>( mFault );
			public Task<int> LaunchUpdater( bool waitForExit, string[] thumbprints ) => throw new NotSupportedException();
		}
	}
}
