/*
 * Computes a hash incrementally over the bytes written to it, so data can be hashed by copying or
 * serializing it into a write-only stream. Each Write feeds one block to the algorithm. Reading
 * Hash or HashString ends the transform once and returns the digest, and that state holds until
 * the next Write. Reading, seeking and setting the length throw NotSupportedException.
 */
namespace Foundation.Extensions;

using System;
using System.IO;
using System.Security.Cryptography;

public class HashStream<TAlgorithm> : Stream
    where TAlgorithm : HashAlgorithm
{
    readonly TAlgorithm _algorithm;

    readonly bool _canRead;
    readonly bool _canSeek;
    readonly long _length;
    long _position;
    bool _finalized;

    public HashStream()
    {
        // The algorithm is looked up by the generic type's full name, and the result is cast back
        // to TAlgorithm.
        _algorithm = (TAlgorithm)HashAlgorithm.Create(typeof(TAlgorithm).ToString());
    }

    public override bool CanRead => _canRead;
    public override bool CanSeek => _canSeek;
    public override bool CanWrite => true;
    public override long Length => _length;
    public override long Position { get => _position; set => _position = value; }
    public byte[] Hash => FinalHash();
    public string HashString => ToString(FinalHash());

    byte[] FinalHash()
    {
        // Finalizes the transform over everything written so far when first read.
        if (!_finalized)
        {
            // An empty final block closes the transform without adding data, and the flag keeps
            // repeated reads from finalizing twice.
            _algorithm.TransformFinalBlock(new byte[0], 0, 0);
            _finalized = true;
        }
        return _algorithm.Hash;
    }

    static string ToString(byte[] c)
    {
        // Produces uppercase hex with no separators; for example, bytes 0x0A and 0xFF give "0AFF".
        return BitConverter.ToString(c).Replace("-", string.Empty).ToUpperInvariant();
    }

    public override void Flush()
    {
        // Nothing is buffered; the hash is finalized when Hash or HashString is read.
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
        _finalized = false;
        _algorithm.TransformBlock(buffer, offset, count, null, 0);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            _algorithm.Dispose();
        }
    }
}
