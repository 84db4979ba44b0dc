/*
 * Serves requests over a Windows named pipe, each on its own task queue that repeatedly creates a
 * pipe instance, serves one request on it, then disposes it. A request is a 16-byte GUID, an Int32
 * payload length and the payload bytes. The reply echoes the GUID, then the handler's result with
 * its length, or a zero length if the result is null. Start launches the listeners, and the
 * returned instance disposes their ownership tokens.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Threading;
using Microsoft.Extensions.Logging;

namespace Foundation.Common.Ipc
{
    public sealed class NamedPipeServer : IIpcServer
    {
        private readonly ILogger _logger;

        public NamedPipeServer(ILogger<NamedPipeServer> logger)
        {
            Check.NotNull(logger, nameof(logger));
            _logger = logger;
        }

        /// <summary>
        /// Creates ListenersCount queues, and the same count is used as the pipe's maximum instance
        /// count, so each listener can hold one instance at a time.
        /// </summary>
        public IIpcServerInstance Start(IpcServerConfiguration configuration)
        {
            Check.NotNull(configuration, nameof(configuration));

            var runners = new ITaskQueue[configuration.ListenersCount];
            var ownershipTokens = new ITaskQueueOwnershipToken[configuration.ListenersCount];

            for (var i = 0; i < runners.Length; i++)
            {
                // Each queue's ownership token goes into the array at the same index, and those
                // tokens are all the returned instance keeps.
                runners[i] = TaskQueueFactory.CreateWithLogging(nameof(NamedPipeServer), out ownershipTokens[i]);
            }

            foreach (var runner in runners)
            {
                runner.WithOperationName("Process IPC packages")
                    .Enqueue(token => RunAsync(configuration, token));
            }

            return new ServerInstance(ownershipTokens);
        }

        /// <summary>
        /// Serves one connection per pass of the loop. Reading, handler and writing errors are
        /// logged and skip to the next pass, with no reply sent. A cancelled wait for a connection
        /// is not caught, so it leaves this method.
        /// </summary>
        private async Task RunAsync(IpcServerConfiguration configuration, CancellationToken cancellationToken)
        {
            byte[] requestPayload;

            while (!cancellationToken.IsCancellationRequested)
            {
                // The security descriptor is rebuilt for each new pipe instance.
                var pipeSecurity = new PipeSecurity();
                // Denies every access right to the network SID.
                var rule = new PipeAccessRule(
                    new SecurityIdentifier(WellKnownSidType.NetworkSid, null),
                    PipeAccessRights.FullControl,
                    AccessControlType.Deny);
                pipeSecurity.AddAccessRule(rule);
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    // Gives the current Windows user read/write access and the right to create
                    // more instances of the same pipe.
                    pipeSecurity.AddAccessRule(new PipeAccessRule(
                        identity.User,
                        PipeAccessRights.ReadWrite | PipeAccessRights.CreateNewInstance,
                        AccessControlType.Allow));
                }

                // The using declaration disposes the instance at the end of each pass, including
                // on continue, so each connection gets exactly one request.
                using var pipeStream = new NamedPipeServerStream(
                    configuration.Name,
                    PipeDirection.InOut,
                    configuration.ListenersCount,
                    PipeTransmissionMode.Byte,
                    PipeOptions.Asynchronous,
                    0,
                    0,
                    pipeSecurity);

                await pipeStream
                    .WaitForConnectionAsync(cancellationToken)
                    .ConfigureAwait(false);

                // Left null until the header parses, so the read error log shows no id for a bad
                // header.
                Guid? messageId = null;

                // leaveOpen is true so that disposing the reader keeps the stream usable for the
                // reply.
                using (var reader = new BinaryReader(pipeStream, Encoding.UTF8, true))
                {
                    try
                    {
                        // ReadBytes returns fewer bytes when the stream ends early instead of
                        // throwing, hence the length check.
                        var headerBytes = reader.ReadBytes(16);

                        if (headerBytes.Length < 16)
                        {
                            _logger.LogError("Request header is invalid. Expected {ExpectedLength} bytes, actual {ActualLength}.", 16, headerBytes.Length);
                            continue;
                        }

                        messageId = new Guid(headerBytes);
                        // BinaryReader reads the Int32 little-endian.
                        var payloadLength = reader.ReadInt32();

                        if (payloadLength < 0)
                        {
                            _logger.LogError("Request {MessageId} payload length {PayloadLength} is invalid.", messageId, payloadLength);
                            continue;
                        }

                        // A short result here means the client disconnected before sending the
                        // full payload.
                        requestPayload = ReadPayload(reader, payloadLength);

                        if (requestPayload.Length < payloadLength)
                        {
                            _logger.LogError("Request {MessageId} payload is invalid. Expected {ExpectedLength} bytes, actual {ActualLength}.", messageId, payloadLength, requestPayload.Length);
                            continue;
                        }

                        _logger.LogTrace("Request {MessageId} has been read.", messageId);
                    }
                    catch (IOException exception)
                    {
                        _logger.LogError(exception, "Unable to read the request {MessageId}.", messageId);
                        continue;
                    }
                }

                ReadOnlyMemory<byte>? responsePayload;

                try
                {
                    responsePayload = await configuration.MessageHandler
                        .ProcessMessageAsync(requestPayload, cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    // Any handler exception, including cancellation, drops the request without a
                    // reply.
                    _logger.LogError(exception, $"{nameof(configuration.MessageHandler.ProcessMessageAsync)} has thrown an unhandled exception, skipping the request {{MessageId}}.", messageId);
                    continue;
                }

                // leaveOpen is false, so disposing the writer also closes the pipe stream.
                using (var writer = new BinaryWriter(pipeStream, Encoding.UTF8, false))
                {
                    try
                    {
                        writer.Write(messageId.Value.ToByteArray());

                        if (responsePayload != null)
                        {
                            writer.Write(responsePayload.Value.Length);
                            writer.Write(responsePayload.Value.ToArray());
                        }
                        else
                        {
                            // A null response is sent as a zero length with no payload bytes.
                            writer.Write(0);
                        }

                        writer.Flush();
                    }
                    catch (IOException exception)
                    {
                        _logger.LogError(exception, "Unable to send the response {MessageId}.", messageId);
                        continue;
                    }
                }

                _logger.LogTrace("Response {MessageId} has been sent.", messageId);
            }
        }

        /// <summary>
        /// Reads up to length bytes and returns fewer if the stream ends first. Larger payloads are
        /// read in chunks of at most 81920 bytes. For 200000 bytes, that is reads of 81920, 81920
        /// and 36160.
        /// </summary>
        private static byte[] ReadPayload(BinaryReader reader, int length)
        {
            const int chunkSize = 81920;

            if (length <= chunkSize)
            {
                return reader.ReadBytes(length);
            }

            using var buffer = new MemoryStream();

            while (buffer.Length < length)
            {
                var chunk = reader.ReadBytes((int)Math.Min(chunkSize, length - buffer.Length));

                // An empty chunk means end of stream, so the loop stops and returns what it has.
                if (chunk.Length == 0)
                {
                    break;
                }

                buffer.Write(chunk, 0, chunk.Length);
            }

            return buffer.ToArray();
        }
        
        /// <summary>
        /// Stops the server only by disposing the ownership token of every listener queue.
        /// </summary>
        private class ServerInstance : IIpcServerInstance
        {
            private readonly ITaskQueueOwnershipToken[] _tokens;

            public ServerInstance(ITaskQueueOwnershipToken[] tokens)
            {
                _tokens = tokens;
            }

            public async ValueTask DisposeAsync()
            {
                await _tokens.DisposeAllAsync().ConfigureAwait(false);
            }

            public void Dispose()
            {
                _tokens.DisposeAll();
            }
        }
    }
}
