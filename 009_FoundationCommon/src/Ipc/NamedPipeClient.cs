/*
 * Sends one request over a named pipe and returns the reply bytes. Each call opens its own
 * connection to the pipe on the local machine, which is disposed when the call returns. It writes
 * a frame made of a 16-byte correlation GUID, an Int32 length and the payload, then reads a frame
 * of the same shape back. The reply must echo the GUID, and a short read or a negative length is
 * logged and then thrown.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Microsoft.Extensions.Logging;

namespace Foundation.Common.Ipc;

public class NamedPipeClient : IIpcClient
{
    private readonly ILogger logger;

    public NamedPipeClient(ILogger<NamedPipeClient> logger)
    {
        Check.NotNull(logger, nameof(logger));
        this.logger = logger;
    }

    public async Task<ReadOnlyMemory<byte>> SendMessageAsync(string name, byte[] message, CancellationToken cancellationToken)
    {
        Check.NotEmpty(name,    nameof(name));
        Check.NotNull(message, nameof(message));

        using var pipeClient = new System.IO.Pipes.NamedPipeClientStream(name);

        logger.LogTrace("client connecting {name}.", name);
        // The token only bounds the wait for a free server instance; the later reads and writes
        // are synchronous and ignore it.
        await pipeClient.ConnectAsync(cancellationToken).ConfigureAwait(false);
        logger.LogInformation("client connected to {name}.", name);

        var correlationId = Guid.NewGuid();

        // leaveOpen is true, so disposing the writer flushes it without closing the pipe that the
        // reader uses next.
        using (var invokeWriter = new BinaryWriter(pipeClient, System.Text.Encoding.UTF8, true))
        {
            invokeWriter.Write(correlationId.ToByteArray());
            // The length is a 4-byte little-endian Int32, so a 10-byte message goes out as 16 + 4
            // + 10 = 30 bytes.
            invokeWriter.Write(message.Length);
            invokeWriter.Write(message);
        }
        logger.LogTrace("client wrote message with {correlationId}.", correlationId);

        using var outputReader   = new BinaryReader(pipeClient, System.Text.Encoding.UTF8, true);
        // ReadBytes returns fewer than 16 bytes only when the stream ends early.
        var       readCorrelationId = outputReader.ReadBytes(16);
        if (readCorrelationId.Length < 16)
        {
            logger.LogError("client read correlationId of {correlationId} had incorrect length {expected} vs {actual}.", correlationId, 16, readCorrelationId.Length);
            throw new EndOfStreamException(string.Format("client read correlationId of {0} had incorrect length {1} vs {2}.", correlationId, 16, readCorrelationId.Length));
        }
        Guid readGuid = new Guid(readCorrelationId);
        if (readGuid != correlationId)
        {
            logger.LogError("client read correlationId {correlationId} differed from write {correlationId2}.", readGuid, correlationId);
            throw new InvalidDataException(string.Format("client read correlationId {0} differed from write {1}.", readGuid, correlationId));
        }

        var   messageLength = outputReader.ReadInt32();
        if (messageLength < 0)
        {
            logger.LogError("client read message with {correlationId} had invalid length {actual}.", correlationId, messageLength);
            throw new InvalidDataException(string.Format("client read message had invalid length {0}.", messageLength));
        }
        byte[] resultMessage   = ReadPayload(outputReader, messageLength);
        if (resultMessage.Length < messageLength)
        {
            logger.LogError("client read message with {correlationId} had incorrect length {expected} vs {actual}.", correlationId, messageLength, resultMessage.Length);
            throw new EndOfStreamException(string.Format("client read message with had incorrect length {0} vs {1}.", messageLength, resultMessage.Length));
        }
        logger.LogTrace("client read result with {correlationId}.", readGuid);
        return resultMessage;
    }

    /// <summary>
    /// Reads in chunks of at most 81920 bytes, so a large claimed length does not allocate one big
    /// array up front. For 200000 bytes it asks for 81920, 81920 and then 38160. An empty chunk
    /// means the stream ended, so the loop stops with a short array that the caller rejects. A
    /// length of 0 skips the loop and returns an empty array.
    /// </summary>
    private static byte[] ReadPayload(BinaryReader reader, int length)
    {
        const int chunkSize = 81920;
        using var buffer    = new MemoryStream(Math.Min(length, chunkSize));
        var       remaining = length;
        while (remaining > 0)
        {
            var chunk = reader.ReadBytes(Math.Min(remaining, chunkSize));
            if (chunk.Length == 0)
            {
                break;
            }
            buffer.Write(chunk, 0, chunk.Length);
            remaining -= chunk.Length;
        }
        return buffer.ToArray();
    }
}
