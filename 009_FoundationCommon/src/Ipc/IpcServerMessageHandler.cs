/*
 * Adapts a typed async callback to the byte-level server handler interface. Incoming bytes are
 * deserialized with the binary serializer for TMessage, and the callback runs only when the result
 * is a TMessage. An empty payload is returned as the reply in every case.
 */
namespace Foundation.Common.Ipc
{
    using Foundation.Annotations;
    using Foundation.Common.Serialization;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public sealed class IpcServerMessageHandler<TMessage> : IIpcServerMessageHandler
    {
        private readonly Func<TMessage, Task> _handlerFunc;

        public IpcServerMessageHandler(Func<TMessage, Task> handlerFunc)
            : base()
        {
            Check.NotNull(handlerFunc, nameof(handlerFunc));
            _handlerFunc = handlerFunc;
        }

        public async Task<ReadOnlyMemory<Byte>?> ProcessMessageAsync(Byte[] messageBytes, CancellationToken cancellationToken)
        {
            Check.NotNull(messageBytes, nameof(messageBytes));
            var serializer = ObjectFormatter.GetSerializer(typeof(TMessage), MarkupType.Binary);

            var messageObject = serializer.ReadObject(messageBytes);
            // A null result or an object of another type is dropped without error, and the empty
            // reply is still sent.
            if (messageObject is TMessage message)
            {
                await _handlerFunc(message).ConfigureAwait(continueOnCapturedContext: false);
            }

            return new ReadOnlyMemory<Byte>();
        }
    }
}
