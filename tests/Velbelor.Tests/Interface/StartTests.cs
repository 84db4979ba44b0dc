using System;
using System.Threading;
using Foundation.Common.Threading;
using Velbelor.Windows.Interface;
using Velbelor.Windows.Interface.CustomProtocol;
using Xunit;

namespace Velbelor.Tests.Interface
{
	/// <summary>The start's arguments and the links it hands to the running copy.</summary>
	public class StartTests
	{
		[Fact]
		public void ArgumentsGiveTheReasonAndTheLink()
		{
			var args = StartupArgsParser.Parse( new[] { "--REASON", "autostart", "--uri", "velbelor://connect" } );

			Assert.Equal( "autostart", args.Reason );
			Assert.Equal( new Uri( "velbelor://connect" ), args.CustomUri );
		}

		[Fact]
		public void MissingOrBadValuesKeepTheDefaults()
		{
			var args = StartupArgsParser.Parse( new[] { "--uri", "not a link", "--other", "--reason" } );

			Assert.Equal( "m_icon", args.Reason );
			Assert.Null( args.CustomUri );
		}

		[Fact]
		public void SecondStartIsRefusedAndAnnouncedToTheRunningCopy()
		{
			var id = "VelbelorTests" + Guid.NewGuid().ToString( "N" );
			using( var first = new LimitSingleInstance( id ) )
			using( var started = new ManualResetEventSlim() )
			{
				first.SecondInstanceStart += ( s, e ) => started.Set();
				Assert.False( first.IsAnotherInstanceRunning() );

				using( var second = new LimitSingleInstance( id ) )
				{
					Assert.True( second.IsAnotherInstanceRunning() );
					Assert.True( started.Wait( 5000 ) );
				}
			}
		}

		[Fact]
		public void LinkHandedToTheRunningCopyReachesItsSubscriber()
		{
			Uri arrived = null;
			global::Foundation.Common.ValueEventHandler<Uri> handler = ( s, e ) => arrived = e.Value;
			UriHandler.UriArrived += handler;
			try
			{
				Assert.True( UriHandler.HasUriHandlerAttached );
				new UriHandler().HandleUri( new Uri( "velbelor://signin?code=1" ) );
			}
			finally
			{
				UriHandler.UriArrived -= handler;
			}

			Assert.Equal( new Uri( "velbelor://signin?code=1" ), arrived );
		}
	}
}
