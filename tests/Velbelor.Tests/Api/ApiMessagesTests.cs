using System;
using System.Linq;
using Foundation.UnifiedApi.Rpc;
using Google.Protobuf;
using Xunit;

namespace Velbelor.Tests.Api
{
	public class ApiMessagesTests
	{
		// ApiHttpChannel reads every answer through the descriptor's parser of the request's response
		// type: each one must be bound there and read back what was written.
		[Fact]
		public void EveryResponseTypeIsReadThroughTheDescriptor()
		{
			var requests = UnifiedApiReflection.Descriptor.MessageTypes
				.Select( d => d.ClrType.GetInterfaces().FirstOrDefault( i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof( IRequestMessage<,> ) ) )
				.Where( i => i != null ).ToList();
			Assert.True( requests.Count > 20 );

			foreach( var responseType in requests.Select( i => i.GetGenericArguments()[ 1 ] ) )
			{
				var descriptor = UnifiedApiReflection.Descriptor.MessageTypes.Single( d => d.ClrType == responseType );
				var written = (IMessage)Activator.CreateInstance( responseType );
				descriptor.FindFieldByName( "ResponseStatus" ).Accessor.SetValue( written, new ResponseStatus { ErrorCode = ResponseStatus.Types.Errno.ErrInvalidToken, ErrorMessage = "expired" } );

				var read = (IResponseMessage)descriptor.Parser.ParseFrom( written.ToByteArray() );

				Assert.IsType( responseType, read );
				Assert.True( read.TryGetErrorInfo( out var code, out var message ) );
				Assert.Equal( ( (int)ResponseStatus.Types.Errno.ErrInvalidToken, "expired" ), ( code, message ) );
			}
		}
	}
}
