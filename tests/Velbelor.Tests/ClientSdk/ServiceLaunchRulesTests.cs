using System;
using System.IO;
using System.IO.Pipes;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Velbelor.Windows.Rpc;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.Management;
using Velbelor.Windows.Service;
using Xunit;

namespace Velbelor.Tests.ClientSdk
{
	// VelbelorSvc.exe: which engine for which client, the updater's signer, faults as the client expects them.
	public sealed class ServiceLaunchRulesTests : IDisposable
	{
		private readonly string mDirectory = Path.Combine( Path.GetTempPath(), "velbelorsvc-" + Guid.NewGuid().ToString( "N" ) );

		public ServiceLaunchRulesTests()
		{
			Directory.CreateDirectory( mDirectory );
			File.WriteAllText( Path.Combine( mDirectory, "Updater.exe" ), "" );
		}

		public void Dispose() => Directory.Delete( mDirectory, true );

		[Fact]
		public void The_ready_event_the_client_creates_after_the_start_is_found_set()
		{
			var ready = "VelbelorTestsReady" + Guid.NewGuid().ToString( "N" );
			var service = new ServiceHostRunner( mDirectory );
			service.Start( new[] { "--ready", ready, "--stop", ready + "Stop" } );
			try
			{
				// ServiceLauncher creates its ready event once the service is Running, then waits on it.
				using( var client = new EventWaitHandle( false, EventResetMode.ManualReset, ready ) )
					Assert.True( client.WaitOne( 0 ) );
			}
			finally
			{
				service.Stop();
				// Mono's named-pipe listener still waits for a client after its host closes; one connection ends
				// that wait, so no thread is left blocked in native code when the test domain unloads (Mono crashes then).
				using( var pipe = new NamedPipeClientStream( ".", @"VelbelorSvc\Management" ) )
					pipe.Connect( 5000 );
			}
		}

		[Fact]
		public void A_64_bit_client_gets_the_x64_engine_and_a_32_bit_client_the_x86_one()
		{
			var configuration = new ExtProcConfiguration( null );

			Assert.Equal( Path.Combine( configuration.Tools64Directory, "hydra.exe" ), ManagementService.HydraPath( configuration, true ) );
			Assert.Equal( Path.Combine( configuration.Tools32Directory, "hydra.exe" ), ManagementService.HydraPath( configuration, false ) );
		}

		[Theory]
		[InlineData( null )]
		[InlineData( "BBBB" )]
		public async Task The_updater_is_refused_unless_its_signer_is_in_the_list( string signer )
		{
			var service = new ManagementService( mDirectory, _ => signer );

			var fault = await Assert.ThrowsAsync<FaultException<GenericFault>>( () => service.LaunchUpdater( false, new[] { "AAAA" } ) );

			Assert.Equal( nameof( UnauthorizedAccessException ), fault.Detail.Type );
		}

		[Fact]
		public async Task The_engine_for_a_client_that_is_gone_is_a_fault_that_reaches_the_client()
		{
			// The client's side of the channel (ServiceManagement) talks to the service's own implementation,
			// in process here: Mono's WCF has no named-pipe channel between processes.
			var communication = new EngineLaunchTests.Communication( new ManagementService( mDirectory, _ => null ) );
			using( var management = new ServiceManagement( communication, new EngineLaunchTests.Launcher( true ) ) )
			{
				var fault = await Assert.ThrowsAsync<FaultException<GenericFault>>( () => management.LaunchHydra( -1 ) );

				Assert.Equal( nameof( ArgumentException ), fault.Detail.Type );
			}
		}
	}
}
