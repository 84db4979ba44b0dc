/*
 * Extension methods that hash a whole byte array, a range of one, a file or a stream with a
 * caller-chosen HashAlgorithm type, returning either the raw digest bytes or a string form. Every
 * path feeds the data into a HashStream<TAlgorithm>: the bytes are written, the stream is flushed,
 * and only then is Hash or HashString read, all inside a using block. Whole-array overloads
 * forward to the range overloads with offset 0 and the full length. File overloads open the file
 * and forward to the stream overloads.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Extensions
{
    public static class HashAlgorithmExtensions
    {
        /// <summary>
        /// The token is checked here before delegating, so a call that is already cancelled fails
        /// without building a HashStream; the range overload checks the token again.
        /// </summary>
        public static async Task<byte[]> ComputeHashAsync<TAlgorithm>(this byte[] data, CancellationToken token = default(CancellationToken)) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(data, nameof(data));
            token.ThrowIfCancellationRequested();
            return await ComputeHashAsync<TAlgorithm>(data, 0, data.Length, token).ConfigureAwait(false);
        }

        public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this byte[] data, CancellationToken token = default(CancellationToken)) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(data, nameof(data));
            token.ThrowIfCancellationRequested();
            return await ComputeHashStringAsync<TAlgorithm>(data, 0, data.Length, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Offset may equal data.Length and count may be zero, so an empty range passes the checks.
        /// For a 10-byte array with offset 4, count is bounded to 0..6.
        /// </summary>
        public static async Task<byte[]> ComputeHashAsync<TAlgorithm>(this byte[] data, int offset, int count, CancellationToken token = default(CancellationToken)) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(data, nameof(data));
            Check.InRange(ref offset, nameof(offset), 0, data.Length);
            // The upper bound for count is computed from offset, so offset has to be checked
            // first.
            Check.InRange(ref count, nameof(count), 0, data.Length - offset);
            token.ThrowIfCancellationRequested();

            using (var stream = new HashStream<TAlgorithm>())
            {
                await stream.WriteAsync(data, offset, count, token).ConfigureAwait(false);
                // Hash is read only after all data is written; reading it completes the digest.
                await stream.FlushAsync(token).ConfigureAwait(false);
                // The digest is taken inside the using block, before the HashStream is disposed.
                return stream.Hash;
            }
        }

        public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this byte[] data, int offset,
            int count, CancellationToken token = default(CancellationToken)) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(data, nameof(data));
            Check.InRange(ref offset, nameof(offset), 0, data.Length);
            Check.InRange(ref count, nameof(count), 0, data.Length - offset);
            token.ThrowIfCancellationRequested();

            using (var stream = new HashStream<TAlgorithm>())
            {
                await stream.WriteAsync(data, offset, count, token).ConfigureAwait(false);
                await stream.FlushAsync(token).ConfigureAwait(false);
                // HashString is read at the same point as Hash in the byte-returning overload:
                // after all writes and the flush.
                return stream.HashString;
            }
        }

        /// <summary>
        /// The await sits inside the using block, so the file handle stays open until the stream
        /// overload has finished reading it.
        /// </summary>
        public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this FileInfo fileInfo,
            CancellationToken token = default(CancellationToken)) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(fileInfo, nameof(fileInfo));
            token.ThrowIfCancellationRequested();
            using (var handle = fileInfo.OpenAsyncRead())
            {
                return await ComputeHashStringAsync<TAlgorithm>(handle, token);
            }
        }

        public static async Task<byte[]> ComputeHashAsync<TAlgorithm>(this FileInfo fileInfo,
            CancellationToken token = default(CancellationToken)) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(fileInfo, nameof(fileInfo));
            token.ThrowIfCancellationRequested();
            using (var handle = fileInfo.OpenAsyncRead())
            {
                return await ComputeHashAsync<TAlgorithm>(handle, token);
            }
        }

        public static async Task<byte[]> ComputeHashAsync<TAlgorithm>(this Stream stream,
            CancellationToken token = default(CancellationToken)) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(stream, nameof(stream));
            // Rewinding to zero makes the digest cover the entire stream wherever the caller left
            // its position. Setting Position needs a seekable stream. It happens before the
            // cancellation check, so even a cancelled call moves the caller's position.
            stream.Position = 0L;
            token.ThrowIfCancellationRequested();
            using (var hashStream = new HashStream<TAlgorithm>())
            {
                // The copy uses a 4096-byte buffer, so each read moves at most 4096 bytes. A
                // 10,000-byte stream can arrive as 4096, 4096 and 1808.
                await stream.CopyToAsync(hashStream, 4096, token).ConfigureAwait(false);
                await hashStream.FlushAsync(token).ConfigureAwait(false);
                return hashStream.Hash;
            }
        }

        public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this Stream stream,
            CancellationToken token = default(CancellationToken)) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(stream, nameof(stream));
            // The same rewind as the byte-returning stream overload, with the same seekability
            // requirement and ordering relative to the token check.
            stream.Position = 0L;
            token.ThrowIfCancellationRequested();
            using (var hashStream = new HashStream<TAlgorithm>())
            {
                await stream.CopyToAsync(hashStream, 4096, token).ConfigureAwait(false);
                await hashStream.FlushAsync(token).ConfigureAwait(false);
                return hashStream.HashString;
            }
        }


        /// <summary>
        /// The synchronous overloads follow the array path of the async ones with the same range
        /// rules. They use blocking Write and Flush and take no cancellation token.
        /// </summary>
        public static byte[] ComputeHash<TAlgorithm>(this byte[] data) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(data, nameof(data));
            return data.ComputeHash<TAlgorithm>(0, data.Length);
        }

        public static string ComputeHashString<TAlgorithm>(this byte[] data) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(data, nameof(data));
            return data.ComputeHashString<TAlgorithm>(0, data.Length);
        }

        public static byte[] ComputeHash<TAlgorithm>(this byte[] data, int offset, int count) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(data, nameof(data));
            Check.InRange(ref offset, nameof(offset), 0, data.Length);
            Check.InRange(ref count, nameof(count), 0, data.Length - offset);

            using (var stream = new HashStream<TAlgorithm>())
            {
                stream.Write(data, offset, count);
                // Flushing before reading Hash keeps the same write, flush, read order as the
                // async path.
                stream.Flush();
                return stream.Hash;
            }
        }

        public static string ComputeHashString<TAlgorithm>(this byte[] data, int offset,
            int count) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(data, nameof(data));
            Check.InRange(ref offset, nameof(offset), 0, data.Length);
            Check.InRange(ref count, nameof(count), 0, data.Length - offset);

            using (var stream = new HashStream<TAlgorithm>())
            {
                stream.Write(data, offset, count);
                stream.Flush();
                // The string form is read before disposal, as in the byte-returning overload.
                return stream.HashString;
            }
        }
    }
}
