using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

// ReSharper disable once CheckNamespace
namespace Foundation.Extensions
{
    /// <summary>
    /// Managed stream with hash calculation.
    /// </summary>
    /// <typeparam name="TAlgorithm">Hash-algorithm.</typeparam>
    public class HashStream<TAlgorithm> : Stream where TAlgorithm : HashAlgorithm
    {
        private readonly TAlgorithm hashAlgorithm;

        /// <summary>
        /// Never assigned, so reads, seeks and length stay false, zero and unsupported for every
        /// instance.
        /// </summary>
        private readonly bool canRead;
        private readonly bool canSeek;
        private readonly long length;
        /// <summary>
        /// Only tracks what callers set; Write does not advance it.
        /// </summary>
        private long position;
        private bool finalized;

        /// <summary>
        /// Initializes a new instance of the <see cref="HashStream{TAlgorithm}"/> class by using a specified hash.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HashStream()
        {
            // The algorithm is looked up by the generic type's full name, so TAlgorithm must be a
            // name the crypto configuration knows, or the cast fails.
            hashAlgorithm = (TAlgorithm) HashAlgorithm.Create(typeof(TAlgorithm).ToString())!;
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => canRead;
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => canSeek;
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => true;
        }

        /// <summary>
        /// Gets the length in bytes of the stream.
        /// </summary>
        public override long Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => length;
        }

        /// <summary>
        /// Gets or sets the current position of the stream.
        /// </summary>
        public override long Position
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => position;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => position = value;
        }

        /// <summary>
        /// Gets byte array hash.
        /// </summary>
        public byte[] Hash
        {
            // Finalizes the transform over everything written so far when first read.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => FinalHash();
        }

        /// <summary>
        /// Gets string representation of hash.
        /// </summary>
        public string HashString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => ConvertToString(FinalHash());
        }

        private byte[] FinalHash()
        {
            if (!finalized)
            {
                hashAlgorithm.TransformFinalBlock(new byte[0], 0, 0);
                finalized = true;
            }
            return hashAlgorithm.Hash!;
        }

        /// <summary>
        /// Converts an array of bytes into an upper-case hexadecimal string without separators.
        /// </summary>
        /// <param name="bytes">An array of bytes.</param>
        /// <returns>Hash as an upper-case hexadecimal string.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ConvertToString(byte[] bytes) =>
            BitConverter.ToString(bytes).Replace("-", string.Empty).ToUpperInvariant();

        /// <summary>
        /// Flushes data from stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Flush()
        {
            // Nothing is buffered; the hash is finalized when Hash or HashString is read.
        }

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="origin">The origin.</param>
        /// <returns>The current position.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sets the length of the current stream.
        /// </summary>
        /// <param name="value">The desired length.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads a block of bytes from the stream and writes the data in a given buffer.
        /// </summary>
        /// <param name="buffer">A region of memory. When this method returns, the contents of this region are
        /// replaced by the bytes read from the current source.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin reading
        /// bytes from the current stream.</param>
        /// <param name="count">The maximum number of bytes to read from the current stream.</param>
        /// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes
        /// requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes a block of bytes to the current stream and computes a hash-sum.
        /// </summary>
        /// <param name="buffer">A region of memory. This method copies the contents of this region to the current stream.</param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Passing a null output buffer tells TransformBlock to only absorb the bytes, so data
            // is hashed but never stored.
            finalized = false;
            hashAlgorithm.TransformBlock(buffer, offset, count, null!, 0);
        }

        /// <summary>
        /// Dispose resources.
        /// </summary>
        /// <param name="disposing">The value indicates that one resources is need to dispose.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, then the owned algorithm only on explicit
            // disposal, not from a finalizer.
            base.Dispose(disposing);
            if (disposing)
                hashAlgorithm.Dispose();
        }
    }
}
