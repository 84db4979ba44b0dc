/*
 * Wraps a hash algorithm in a write-only Stream, so any code that writes to a Stream can feed
 * bytes into a hash without keeping them. Each Write passes its bytes straight into the algorithm.
 * Flush finishes the computation, and only after that do Hash and HashString hold the result.
 * Seeking, reading and resizing all throw NotSupportedException. Disposing the stream also
 * disposes the algorithm it owns.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Foundation.Common.Extensions
{
    public class HashStream<TAlgorithm> : Stream where TAlgorithm : HashAlgorithm
    {
        private readonly TAlgorithm _HashAlgorithm;
        /// <summary>
        /// The can-read, can-seek and length fields are never assigned, so CanRead and CanSeek
        /// report false and Length reports 0.
        /// </summary>
        private readonly bool _IsCanRead;
        private readonly bool _IsCanSeek;
        private readonly long _Length;
        private long _Position;

        public HashStream()
        {
            // The algorithm is looked up by the type's full name, and a name the crypto
            // configuration doesn't map gives null, which is caught below.
            _HashAlgorithm = (TAlgorithm)HashAlgorithm.Create(typeof(TAlgorithm).ToString());

            if (_HashAlgorithm == null)
            {
                throw new ArgumentException(typeof(TAlgorithm).ToString() + " is not available, if this is a FIPS enabled machine, use one of the base classes of " + typeof(TAlgorithm).BaseType.Name.ToString() + ", from the System.Security.Cryptography namespace");
            }
        }

        public override bool CanRead => _IsCanRead;

        public override bool CanSeek => _IsCanSeek;

        public override bool CanWrite => true;

        public override long Length => _Length;

        public override long Position
        {
            get => _Position;

            // Setting the position only stores the number; it has no effect on hashing.
            set => _Position = value;
        }

        public byte[] Hash => _HashAlgorithm.Hash;

        public string HashString => ByteArrayToHexString(_HashAlgorithm.Hash);

        private static string ByteArrayToHexString(byte[] c)
        {
            // For example, bytes 0x0A and 0xFF become "0A-FF" and then "0AFF".
            return BitConverter.ToString(c).Replace("-", string.Empty).ToUpperInvariant();
        }

        public override void Flush()
        {
            // An empty final block ends the computation and fills in Hash.
            _HashAlgorithm.TransformFinalBlock(Array.Empty<byte>(), 0, 0);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // A null output buffer means the bytes are only hashed and never copied anywhere.
            _HashAlgorithm.TransformBlock(buffer, offset, count, null, 0);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _HashAlgorithm.Dispose();
            }
        }
    }
}
