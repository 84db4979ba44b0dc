using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Threading;

namespace Foundation.Common.Ipc;

/// <summary>
/// Answers local clients over one named pipe; each listener runs its own accept loop on a separate
/// TaskQueue, so up to listenersCount clients are served at once.
/// </summary>
public sealed class NamedPipeIpcServer : IAsyncDisposable, IDisposable
{
    private readonly string _name;
    private readonly IIpcServerMessageHandler _messageHandler;
    private readonly TaskQueue[] _taskQueues;

    public NamedPipeIpcServer(string name, IIpcServerMessageHandler messageHandler, int listenersCount = 1)
    {
        Check.NotEmpty(name, nameof(name));
        Check.NotNull(messageHandler, nameof(messageHandler));
        Check.InRange(ref listenersCount, 1, int.MaxValue, nameof(listenersCount));

        _name = name;
        _messageHandler = messageHandler;
        _taskQueues = new TaskQueue[listenersCount];
        for (int i = 0; i < listenersCount; i++)
        {
            _taskQueues[i] = new TaskQueue();
        }
    }

    /// <summary>
    /// Starts Ipc Server asynchronously.
    /// </summary>
    public void Start()
    {
        foreach (TaskQueue queue in _taskQueues)
        {
            queue.Enqueue(ct => StartListeningAsync(ct));
        }
    }

    /// <summary>
    /// Disposes all task queues, if their task is running asynchronously then we wait until the task is complete.
    /// </summary>
    /// <returns>A <see cref="ValueTask"/> that represents the asynchronous dispose operation.</returns>
    public async ValueTask DisposeAsync()
    {
        // Waits for every queue's running listener to finish before the synchronous dispose runs.
        await Task.WhenAll(_taskQueues.Select(queue => queue.DisposeAsync().AsTask())).ConfigureAwait(false);
        Dispose();
    }

    /// <summary>
    /// Disposes all task queues, if their task is running asynchronously then we block until the task is complete.
    /// </summary>
    public void Dispose()
    {
        _taskQueues.DisposeAll();
    }

    /// <summary>
    /// Asynchronously listens on the named pipe to receive data and send it back to the connected client.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token to stop the operation if it gets cancelled.</param>
    /// <returns>A <see cref="Task"/> that represents the asynchronous operation.</returns>
    private async Task StartListeningAsync(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            // A fresh server instance per request; the max-instances argument must match the
            // listener count, or creating more instances than that fails.
            using var pipeServerStream = new NamedPipeServerStream(
                _name, PipeDirection.InOut, _taskQueues.Length, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

            await pipeServerStream.WaitForConnectionAsync(cancellationToken).ConfigureAwait(false);

            using var reader = new BinaryReader(pipeServerStream, Encoding.UTF8, true);

            // Wire format in both directions: 16-byte request id, Int32 payload length, then the
            // payload bytes. The reply echoes the id so the client can match it.
            byte[] header = reader.ReadBytes(20);
            // A client that closes before the full header is dropped with no reply, like a
            // negative length below.
            if (header.Length < 20)
            {
                continue;
            }

            Guid requestId = new Guid(header.Take(16).ToArray());
            int length = BitConverter.ToInt32(header, 16);
            // A negative length drops the request with no reply; the pipe is disposed and the loop
            // waits for the next client.
            if (length < 0)
            {
                continue;
            }

            // If the client closes early, the payload comes back shorter than length and is still
            // passed to the handler.
            byte[] data = ReadPayload(reader, length);

            // A handler without a response (null) is answered with an empty payload.
            ReadOnlyMemory<byte> result = await _messageHandler
                .ProcessMessageAsync(data, cancellationToken)
                .ConfigureAwait(false) ?? ReadOnlyMemory<byte>.Empty;

            using var writer = new BinaryWriter(pipeServerStream, Encoding.UTF8, true);

            writer.Write(requestId.ToByteArray());
            writer.Write(result.Length);
            writer.Write(result.ToArray());
            writer.Flush();
        }
    }

    private static byte[] ReadPayload(BinaryReader reader, int length)
    {
        using var buffer = new MemoryStream();
        // The chunk is capped at 4096 bytes, so a large declared length does not allocate a buffer
        // of that size up front; a length of 0 gives an empty chunk and an empty payload.
        var chunk = new byte[Math.Min(length, 4096)];
        int remaining = length;
        while (remaining > 0)
        {
            // Read may return fewer bytes than asked, so the loop keeps going until remaining
            // reaches 0 or the stream ends.
            int read = reader.Read(chunk, 0, Math.Min(chunk.Length, remaining));
            if (read == 0)
            {
                break;
            }

            buffer.Write(chunk, 0, read);
            remaining -= read;
        }

        return buffer.ToArray();
    }
}
