using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common.Ipc;
using Foundation.Common.Threading;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class ThreadingTests
	{
		[Fact]
		public async Task TaskQueueRunsJobsOneAfterAnotherAndGoesOnAfterAFailure()
		{
			var queue = new TaskQueue();
			var order = new List<int>();
			var gate = new TaskCompletionSource<bool>();

			var first = queue.Enqueue( async ct => { await gate.Task; order.Add( 1 ); return 1; }, CancellationToken.None );
			var failing = queue.Enqueue<int>( ct => { order.Add( 2 ); throw new InvalidOperationException(); }, CancellationToken.None );
			var third = queue.Enqueue( ct => { order.Add( 3 ); return Task.FromResult( 3 ); }, CancellationToken.None );

			await Task.Delay( 50 );
			Assert.Empty( order );

			gate.SetResult( true );
			Assert.Equal( 3, await third );
			await Assert.ThrowsAsync<InvalidOperationException>( () => failing );
			Assert.Equal( new[] { 1, 2, 3 }, order );
		}

		[Fact]
		public async Task QueueWithTimeoutEndsAnOverrunningJobAndTakesTheNext()
		{
			Assert.Throws<ArgumentException>( () => new TaskQueue().WithTimeout( TimeSpan.Zero ) );

			var queue = new TaskQueue().WithTimeout( TimeSpan.FromMilliseconds( 100 ) );

			await Assert.ThrowsAsync<TimeoutException>( () => queue.Enqueue( async ct => { await Task.Delay( Timeout.Infinite, ct ); return 0; }, CancellationToken.None ) );
			Assert.Equal( 5, await queue.Enqueue( ct => Task.FromResult( 5 ), CancellationToken.None ) );
		}

		[Fact]
		public void CancelAllTokensAllocatorCancelsTheTokensStillAllocated()
		{
			var allocator = new CancelAllTokensAllocator();
			var released = allocator.AllocateCancellationToken( out var releasedToken );

			using( allocator.AllocateCancellationToken( out var plain ) )
			using( allocator.AllocateCancellationTokenWithTimeout( TimeSpan.FromMinutes( 5 ), out var timed ) )
			{
				released.Dispose();
				allocator.Cancel();

				Assert.True( plain.IsCancellationRequested );
				Assert.True( timed.IsCancellationRequested );
			}
			Assert.False( releasedToken.IsCancellationRequested );
		}

		[Fact]
		public async Task TaskJointSharesOneRunAmongCallersThatOverlap()
		{
			var runs = 0;
			var gate = new TaskCompletionSource<int>();
			var joint = new TaskJoint<int, int>( async arg => { Interlocked.Increment( ref runs ); return await gate.Task + arg; } );

			var a = joint.Execute( 1 );
			var b = joint.Execute( 2 );
			gate.SetResult( 10 );

			Assert.Equal( 11, await a );
			Assert.Equal( 11, await b );
			Assert.Equal( 13, await joint.Execute( 3 ) );
			Assert.Equal( 2, runs );
		}

		[Fact]
		public async Task TaskJointRunsAgainAfterTheFactoryThrows()
		{
			var runs = 0;
			var joint = new TaskJoint<int>( () => { if( ++runs == 1 ) throw new InvalidOperationException(); return Task.FromResult( 5 ); } );

			Assert.IsType<InvalidOperationException>( Record.Exception( () => { joint.Execute(); } ) );
			var next = joint.Execute();

			Assert.Same( next, await Task.WhenAny( next, Task.Delay( 5000 ) ) );
			Assert.Equal( 5, await next );
		}

		private sealed class EchoHandler : IIpcServerMessageHandler
		{
			public Task<ReadOnlyMemory<byte>?> ProcessMessageAsync( byte[] messageBytes, CancellationToken cancellationToken ) =>
				Task.FromResult<ReadOnlyMemory<byte>?>( messageBytes );
		}

		[Fact]
		public async Task NamedPipeIpcServerAnswersTheNextClientAfterOneLeftBeforeTheFullHeader()
		{
			// Under Mono a pipe is a Unix socket in the temp folder, whose path has a short limit, so the name is short.
			var name = "VelbelorTestsEcho";
			var server = new NamedPipeIpcServer( name, new EchoHandler() );
			server.Start();
			try
			{
				using( var early = new NamedPipeClientStream( ".", name ) )
				{
					early.Connect( 5000 );
					early.Write( new byte[ 8 ], 0, 8 );
				}

				using( var timeout = new CancellationTokenSource( 5000 ) )
				{
					ReadOnlyMemory<byte> reply;
					while( true )
					{
						try
						{
							reply = await NamedPipeIpcClient.SendMessageAsync( name, new byte[] { 1, 2, 3 }, timeout.Token );
							break;
						}
						// Under Mono a client that reaches the pipe instance the server is still closing
						// is cut off, so it tries again until the server's next instance answers.
						catch( Exception e ) when( e is IOException || e is ArgumentException )
						{
						}
					}

					Assert.Equal( new byte[] { 1, 2, 3 }, reply.ToArray() );
				}
			}
			finally
			{
				var disposed = server.DisposeAsync().AsTask();
				// Mono's wait for a client ignores cancellation, so clients connect until the loop has ended.
				while( !disposed.IsCompleted )
				{
					using( var last = new NamedPipeClientStream( ".", name ) )
					{
						try
						{
							last.Connect( 100 );
						}
						catch( TimeoutException )
						{
						}
					}
				}

				await disposed;
			}
		}
	}
}
