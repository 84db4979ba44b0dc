/*
 * Bridges raw pipe bytes and typed code. The interface lets a server pass bytes without knowing
 * the message types. The generic class deserializes them as TMessage with the binary serializer,
 * awaits the supplied function, and returns the serialized TResponse.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Serialization;

namespace Foundation.Common.Ipc;

public interface IIpcServerMessageHandler
{
    Task<ReadOnlyMemory<byte>?> ProcessMessageAsync(byte[] messageBytes, CancellationToken cancellationToken);
}

public class IpcServerMessageHandler<TMessage, TResponse> : IIpcServerMessageHandler
{
    private readonly Func<TMessage, Task<TResponse>> handlerFunc;

    public IpcServerMessageHandler(Func<TMessage, Task<TResponse>> handlerFunc)
    {
        Check.NotNull(handlerFunc, nameof(handlerFunc));
        this.handlerFunc = handlerFunc;
    }

    public async Task<ReadOnlyMemory<byte>?> ProcessMessageAsync(byte[] messageBytes, CancellationToken cancellationToken)
    {
        Check.NotNull(messageBytes, nameof(messageBytes));
        // If the bytes do not come back as a TMessage, including a null result, the handler is
        // skipped and null is returned, so callers must treat null as no reply.
        if (ObjectFormatter.GetSerializer(typeof(TMessage), MarkupType.Binary).ReadObject(messageBytes) is TMessage message)
        {
            var                  response = await handlerFunc(message).ConfigureAwait(false);
            ReadOnlyMemory<byte> buffer   = ObjectFormatter.GetSerializer(typeof(TResponse), MarkupType.Binary).WriteObject(response);
            return buffer;
        }
        return null;
    }
}
