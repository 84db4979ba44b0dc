using System;
using Foundation.Common;
using Foundation.Common.Interop;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class ExtensionsTests
	{
		[Fact]
		public void ChronoClampsUnixSecondsOutsideTheDateRangeAndFloorsBeforeTheEpoch()
		{
			Assert.True( Chrono.TryFromUnixTimeSeconds( long.MaxValue, out var late ) );
			Assert.Equal( DateTimeOffset.MaxValue, late );
			Assert.True( Chrono.TryFromUnixTimeSeconds( long.MinValue, out var early ) );
			Assert.Equal( DateTimeOffset.MinValue, early );
			Assert.True( Chrono.TryFromUnixTimeSeconds( 1700000000, out var time ) );
			Assert.Equal( 1700000000, time.ToUnixTimeSeconds() );

			Assert.Equal( -1, Chrono.SecondsSinceEpoch( Chrono.UnixEpoch.AddMilliseconds( -500 ) ) );
			Assert.Equal( new DateTime( 2023, 11, 14, 22, 13, 20, DateTimeKind.Utc ), Chrono.ToDateTimeUtc( 1700000000 ) );
		}

		[Fact]
		public void AddQueryArgumentEscapesAndAppendsToTheQuery()
		{
			var uri = new UriBuilder( "https://sd.test/config?v=1" )
				.AddQueryArgument( "country", "a b&c" )
				.AddQueryArgument( "empty", (object)null )
				.AddQueryArgument( "ratio", 1.5 )
				.Uri;

			Assert.Equal( "?v=1&country=a%20b%26c&empty=&ratio=1.5", uri.Query );
			Assert.Throws<ArgumentException>( () => new UriBuilder( "https://sd.test/" ).AddQueryArgument( " ", "x" ) );
		}

		[Fact]
		public void SafeEmitReachesEverySubscriberWhenOneThrows()
		{
			var seen = 0;
			EventHandler<ValueEventArgs<bool>> handler = ( s, e ) => throw new InvalidOperationException();
			handler += ( s, e ) => seen++;

			handler.SafeEmit( null, true );

			Assert.Equal( 1, seen );
		}

		[Fact]
		public void MakeFacilityKeepsTheLowElevenBitsOfTheCode()
		{
			Assert.Equal( (Facility)0x2001, ErrorCode.MakeFacility( 0x0801 ) );
			Assert.Equal( (Facility)0x2019, ErrorCode.MakeFacility( 25 ) );
		}
	}
}
