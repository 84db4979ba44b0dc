/*
 * Sends one request over a local named pipe and waits for the reply carrying the same id. Each
 * frame, in both directions, is a 16-byte Guid, an Int32 length and then that many payload bytes.
 */
namespace Foundation.Common.Ipc
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Threading;
    using System.Threading.Tasks;
    using Foundation.Annotations;
    using Foundation.Common.Threading;

    public static class NamedPipeIpcClient
    {
        public static async Task<ReadOnlyMemory<Byte>> SendMessageAsync(String name, Byte[] message, CancellationToken cancellationToken)
        {
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(message, nameof(message));
            using (var pipeClient = new NamedPipeClientStream(name))
            using (var pipeWriter = new BinaryWriter(pipeClient))
            using (var pipeReader = new BinaryReader(pipeClient))
            {
                // Wait until connected to pipe server
                await pipeClient.ConnectAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                // Send request to pipe server
                var messageId = Guid.NewGuid();
                pipeWriter.Write(messageId.ToByteArray());
                // BinaryWriter writes the byte array raw with no length prefix, so the length goes
                // first. A 10-byte message becomes a 30-byte frame: 16 + 4 + 10.
                pipeWriter.Write(message.Length);
                pipeWriter.Write(message);

                // Read response from pipe server
                while (!cancellationToken.IsCancellationRequested)
                {
                    // Frames whose id differs are still read in full, which keeps the stream
                    // aligned on frame boundaries before the loop reads the next one.
                    var responseId = new Guid(pipeReader.ReadBytes(count: 16));
                    var responseLength = pipeReader.ReadInt32();
                    var responseMessage = pipeReader.ReadBytes(responseLength);
                    if (responseId == messageId)
                    {
                        return responseMessage;
                    }
                }

                // Cancellation is checked only between frames, because the reads themselves are
                // synchronous and take no token.
                throw new OperationCanceledException(cancellationToken);
            }
        }
    }
}
