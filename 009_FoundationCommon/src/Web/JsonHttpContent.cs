/*
 * HttpContent that writes a single object as JSON through the given serializer when the body is
 * sent, and labels itself with the JSON media type.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Serialization;
using JetBrains.Annotations;
using NLog;

namespace Foundation.Common.Web
{
	public sealed class JsonHttpContent : HttpContent
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		private readonly ISerializerProxy _serializerProxy;

		private readonly object _serializationTarget;

		public JsonHttpContent(
			[NotNull] object serializationTarget,
			[NotNull] ISerializerProxy serializer)
		{
			Check.NotNull(serializer, nameof(serializer));

			_serializerProxy = serializer;
			_serializationTarget = serializationTarget;
			base.Headers.ContentType = MediaType.Json;
		}

		protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
		{
			// The object is formatted a second time just for this log line, so that cost is paid
			// only when debug logging is on.
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug(ObjectFormatter.ToString(_serializationTarget, MarkupType.Json));
			}

			_serializerProxy.WriteObject(stream, _serializationTarget);
			return Task.CompletedTask;
		}

		protected override bool TryComputeLength(out long length)
		{
			// The size is known only after serializing, so no length is reported and no
			// Content-Length is computed in advance.
			length = -1;
			return false;
		}
	}
}
