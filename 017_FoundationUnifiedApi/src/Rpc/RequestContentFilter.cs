using System;
using System.IO;
using System.Net.Http;
using Google.Protobuf;

namespace Foundation.UnifiedApi.Rpc
{
	/// <summary>
	/// Turns a request into the HTTP content that is posted and the answer's bytes into the stream
	/// that is parsed; this one sends the message as it is, AesRequestContentFilter encrypts it.
	/// </summary>
	internal class RequestContentFilter : IDisposable
	{
		public RequestContentFilter(IRequestMessage request)
		{
			Request = request;
		}

		protected IRequestMessage Request { get; }

		public virtual Uri Resource => new Uri(Request.Resource, UriKind.Relative);

		public static RequestContentFilter Create(IRequestMessage request, bool encrypted)
		{
			return encrypted ? new AesRequestContentFilter(request) : new RequestContentFilter(request);
		}

		public virtual HttpContent CreateRequestContent()
		{
			return new ByteArrayContent(((IMessage)Request).ToByteArray());
		}

		public virtual Stream CreateResponseStream(byte[] data)
		{
			return new MemoryStream(data, false);
		}

		public virtual bool FilterException(Exception e)
		{
			return false;
		}

		public virtual string GetMessage(Exception e)
		{
			return e.Message;
		}

		public virtual void Dispose()
		{
		}
	}
}
