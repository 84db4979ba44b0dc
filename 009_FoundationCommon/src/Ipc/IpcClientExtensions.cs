/*
 * Adds typed wrappers over IIpcClient's byte-level SendMessageAsync. Each wrapper serializes the
 * message with the binary serializer that ObjectFormatter returns for TMessage, then hands the
 * bytes to the client. The two-type overload also awaits the reply buffer, deserializes it as
 * TResponse and refuses to return null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Serialization;

namespace Foundation.Common.Ipc
{
    public static class IpcClientExtensions
    {
        [NotNull]
        public static async Task SendMessageAsync<TMessage>([NotNull] this IIpcClient client,
            [NotNull] string name,
            [NotNull] TMessage message, CancellationToken cancellationToken)
        {
            Check.NotNull(client, nameof(client));

            // The serializer is picked by the compile-time type argument TMessage, not by
            // message.GetType(), so sender and receiver must agree on that declared type.
            var messageData = (byte[])ObjectFormatter.GetSerializer(typeof(TMessage), MarkupType.Binary).WriteObject(message);

            await client.SendMessageAsync(name, messageData, cancellationToken).ConfigureAwait(false);
        }

        [NotNull]
        public static async Task<TResponse> SendMessageAsync<TMessage, TResponse>(
            [NotNull] this IIpcClient client,
            [NotNull] string name,
            [NotNull] TMessage message,
            CancellationToken cancellationToken)
        {
            Check.NotNull(client, nameof(client));

            var messageData = (byte[])ObjectFormatter.GetSerializer(typeof(TMessage), MarkupType.Binary).WriteObject(message);

            var responseBuffer = await client.SendMessageAsync(name, messageData, cancellationToken)
                .ConfigureAwait(false);

            // The reply is copied out with ToArray before reading. For a reference-type TResponse,
            // a null read result passes the cast and is caught by the ?? check below.
            var response = (TResponse)ObjectFormatter.GetSerializer(typeof(TResponse), MarkupType.Binary)
                .ReadObject(responseBuffer.ToArray());

            // Callers therefore never receive null: a missing or null reply surfaces as an
            // InvalidCastException naming the expected type.
            return response ?? throw new InvalidCastException("Could not cast to " + typeof(TResponse).FullName);
        }
    }
}
