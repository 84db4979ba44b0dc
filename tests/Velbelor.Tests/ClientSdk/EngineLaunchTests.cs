using System;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using Foundation.Common.Interop;
using Velbelor.Windows.Rpc;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.Management;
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

		private sealed class Channel : IManagementChannel
		{
			public int Calls;
			public Exception Fault;

			public Task<LaunchHydraResult> LaunchHydra( int clientProcessId )
			{
				Calls++;
				return Fault != null ? Task.FromException<LaunchHydraResult>( Fault ) : Task.FromResult( new LaunchHydraResult { EventName = "ev" + clientProcessId } );
			}

			public Task<int> LaunchUpdater( bool waitForExit, string[] thumbprints ) => Task.FromResult( 0 );
		}

		private sealed class Communication : IServiceCommunication
		{
			private readonly IManagementChannel mChannel;

			public Communication( IManagementChannel channel = null ) => mChannel = channel;

			public event EventHandler Establish { add { } remove { } }
			public event EventHandler Drop { add { } remove { } }
			public bool IsEstablished => true;
			public IManagementChannel GetChannel() => mChannel;
		}

		private sealed class Launcher : IServiceLauncher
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
