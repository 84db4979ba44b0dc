/*
 * Reads and writes fixed-size integers on streams asynchronously, and builds text readers and
 * writers that share one UTF-8 encoding without a byte order mark. BitConverter stores the
 * integers in the machine's native byte order, so the reader and the writer must agree on it.
 * Reads go through FillAsync, which keeps reading until the buffer is full.
 */
namespace Foundation.Extensions;

using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Foundation.Annotations;

public static class StreamExtensions
{
    static UTF8Encoding _UTF8NoBom;

    static System.Text.Encoding UTF8NoBOM
    {
        get
        {
            if (_UTF8NoBom == null)
            {
                // The encoding writes no BOM and throws on invalid bytes. The barrier makes sure
                // the instance is fully built before other threads can see the field, and a race
                // at worst builds a spare instance.
                UTF8Encoding instance = new UTF8Encoding(false, true);
                System.Threading.Thread.MemoryBarrier();
                _UTF8NoBom = instance;
            }

            return _UTF8NoBom;
        }
    }

    public static async Task<long> ReadInt64Async(this Stream stream)
    {
        Check.NotNull(stream, nameof(stream));

        byte[] data = new byte[8];

        // A single ReadAsync may return fewer bytes than asked even when more are coming, so reads
        // repeat until all eight bytes arrive or the stream ends.
        if (!await FillAsync(stream, data).ConfigureAwait(false))
        {
            throw new EndOfStreamException("Stream is not long enough to read the requested value");
        }

        return BitConverter.ToInt64(data, 0);
    }

    public static async Task WriteInt64Async(this Stream stream, long value)
    {
        Check.NotNull(stream, nameof(stream));

        byte[] data = BitConverter.GetBytes(value);

        await stream.WriteAsync(data, 0, 8).ConfigureAwait(false);
    }

    public static async Task<int> ReadInt32Async(this Stream stream)
    {
        Check.NotNull(stream, nameof(stream));

        byte[] data = new byte[4];

        if (!await FillAsync(stream, data).ConfigureAwait(false))
        {
            throw new EndOfStreamException("Stream is not long enough to read the requested value");
        }

        return BitConverter.ToInt32(data, 0);
    }

    /// <summary>
    /// Returns false if the stream ends before the buffer fills, such as a 4-byte read with 3 bytes
    /// left, and callers then throw.
    /// </summary>
    private static async Task<bool> FillAsync(Stream stream, byte[] data)
    {
        int offset = 0;
        while (offset < data.Length)
        {
            int read = await stream.ReadAsync(data, offset, data.Length - offset).ConfigureAwait(false);
            if (read == 0)
            {
                return false;
            }

            offset += read;
        }

        return true;
    }

    public static async Task WriteInt32Async(this Stream stream, int value)
    {
        Check.NotNull(stream, nameof(stream));

        byte[] data = BitConverter.GetBytes(value);

        await stream.WriteAsync(data, 0, 4).ConfigureAwait(false);
    }

    public static StreamWriter CreateStreamWriter(Stream stream, bool leaveOpen)
    {
        Check.NotNull(stream, nameof(stream));

        // The writer uses a 1024-character buffer, and leaveOpen keeps the stream open after the
        // writer is disposed.
        return new StreamWriter(stream, UTF8NoBOM, 1024, leaveOpen);
    }

    public static StreamReader CreateStreamReader(Stream stream, bool leaveOpen)
    {
        Check.NotNull(stream, nameof(stream));

        // Byte order marks are still detected on read, so input that starts with one is decoded by
        // that mark.
        return new StreamReader(stream, UTF8NoBOM, true, 1024, leaveOpen);
    }
}
