using System;
using Foundation.Common;
using Foundation.Common.Data.Coding;
using Foundation.Common.Serialization;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class CodecsTests
	{
		[Fact]
		public void UnixTimeCodecWritesSecondsOrMilliseconds()
		{
			var instant = new DateTimeOffset( 2020, 1, 1, 0, 0, 1, 500, TimeSpan.Zero );

			Assert.Equal( 1577836801L, new ToUnixTimeCodec( UnixTimeKind.Seconds ).Encode( instant ) );
			Assert.Equal( 1577836801500L, new ToUnixTimeCodec( UnixTimeKind.Milliseconds ).Encode( instant ) );
			Assert.Equal( 90000L, new ToUnixTimeCodec( UnixTimeKind.Milliseconds ).Encode( TimeSpan.FromSeconds( 90 ) ) );
			Assert.Equal( "1577836801", new ToUnixTimeCodec( UnixTimeKind.Seconds ) { ConvertTo = TypeCode.String }.Encode( (object)instant ) );
		}

		[Fact]
		public void CodecForBuiltInTypeIsRefusedAndBuiltInStays()
		{
			var other = new ReferenceTypeCodec<LongInteger>( x => new byte[ 0 ], x => (LongInteger)0L );

			Assert.True( BitCodec.RegisterCodec( other ) );
			Assert.Equal( BitConverter.GetBytes( 5L ), BitCodec.LongIntegerCodec.Encode( (LongInteger)5L ) );
		}
	}
}
