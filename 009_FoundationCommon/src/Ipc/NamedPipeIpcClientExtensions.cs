/*
 * Typed front end for NamedPipeIpcClient. It serializes the message with the binary serializer for
 * TMessage and sends it, awaiting the reply but discarding the reply's bytes.
 */
namespace Foundation.Common.Ipc
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Foundation.Common.Serialization;

    public static class NamedPipeIpcClientExtensions
    {
        public static async Task SendMessageAsync<TMessage>(String name, TMessage message, CancellationToken cancellationToken)
        {
            var serializer = ObjectFormatter.GetSerializer(typeof(TMessage), MarkupType.Binary);
            var messageBytes = serializer.WriteObject(message);
            await NamedPipeIpcClient.SendMessageAsync(name, messageBytes, cancellationToken);
        }
    }
}
