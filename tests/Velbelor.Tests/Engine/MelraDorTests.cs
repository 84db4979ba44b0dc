using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Common.Interop;
using Foundation.ExtProc.Hydra;
using Xunit;

namespace Velbelor.Tests.Engine
{
	/// <summary>
	/// The engine client against the engine stand-in stubs/Hydra (hydra.exe, copied next to the tests),
	/// started as a process and driven over its control pipe.
	/// </summary>
	public class MelraDorTests
	{
		private static readonly string HydraPath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "hydra.exe" );
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds( 10 );

		[Fact]
		public async Task ConnectReportsStatesAndTrafficThenStopEndsTheEngine()
		{
			var host = await MelraDor.Connect( HydraPath );
			var states = new BlockingCollection<OperationalState>();
			host.StateChanged += ( s, e ) => states.Add( e.Value );

			host.AssignConfiguration( "{\"outbounds\":[{}]}" );
			host.InitNetworkDevice( NetworkDevice.Tun, new[] { "-lprio=1,0xf0" } );
			host.Start();
			Assert.Equal( new[] { OperationalState.Disconnected, OperationalState.Connecting, OperationalState.Connected }, Take( states, 3 ) );

			await Task.Delay( 200 );
			var counters = host.QueryTrafficCounters();
			Assert.True( counters.Rx > 0 && counters.Tx > 0 );
			Assert.Equal( "localhost", host.QueryConnectionInfo().Connected.Single().HostName );

			await host.Stop();
			Assert.Equal( new[] { OperationalState.Disconnecting, OperationalState.Disconnected }, Take( states, 2 ) );
			Assert.True( host.ProcessFinished.Wait( Timeout ) && host.ExitNotification.Wait( Timeout ) );
			Assert.Throws<ExtProcException>( () => host.QueryTrafficCounters() );
			host.Dispose();
		}

		[Fact]
		public async Task StartWithoutConfigurationReportsErrorAndNoConnect()
		{
			var host = await MelraDor.Connect( HydraPath );
			var error = new TaskCompletionSource<OperationalError>();
			var states = new BlockingCollection<OperationalState>();
			host.ErrorOccurred += ( s, e ) => error.TrySetResult( e.Value );
			host.StateChanged += ( s, e ) => states.Add( e.Value );

			host.InitNetworkDevice( NetworkDevice.Tun, new string[0] );
			host.Start();

			Assert.True( error.Task.Wait( Timeout ) );
			Assert.Equal( OperationalError.InvalidConfiguration, error.Task.Result );
			Assert.DoesNotContain( OperationalState.Connecting, states.ToArray() );
			await host.Stop( 0 );
			host.Dispose();
		}

		private static OperationalState[] Take( BlockingCollection<OperationalState> states, int count )
		{
			return Enumerable.Range( 0, count ).Select( _ => states.TryTake( out var s, Timeout ) ? s : (OperationalState)(-1) ).ToArray();
		}
	}
}
