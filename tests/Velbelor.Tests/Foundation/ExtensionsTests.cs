using System;
using Foundation.Common;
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
	}
}
