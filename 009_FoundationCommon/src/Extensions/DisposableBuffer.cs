/*
 * Wraps an array rented from the shared ArrayPool in a disposable struct, so a using block returns
 * it to the pool. Rent is the entry point because the constructor is internal.
 */
using System;
using System.Buffers;

namespace Foundation.Common.Extensions
{
    public static class DisposableBuffer
    {
        public static DisposableBuffer<T> Rent<T>(int minimumLength)
        {
            return new DisposableBuffer<T>(minimumLength);
        }
    }

    public readonly struct DisposableBuffer<T> : IEquatable<DisposableBuffer<T>>, IDisposable
    {
        internal DisposableBuffer(int minimumLength)
        {
            Buffer = ArrayPool<T>.Shared.Rent(minimumLength);
        }

        public T[] Buffer { get; }

        /// <summary>
        /// The rented array may be longer than the requested minimumLength, so Length can exceed
        /// what the caller asked for.
        /// </summary>
        public int Length => Buffer.Length;

        public static implicit operator T[](DisposableBuffer<T> buffer)
        {
            return buffer.FromDisposableBuffer();
        }

        public static bool operator ==(in DisposableBuffer<T> left, in DisposableBuffer<T> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(in DisposableBuffer<T> left, in DisposableBuffer<T> right)
        {
            return !left.Equals(right);
        }

        public bool Equals(DisposableBuffer<T> other)
        {
            // Equality compares array references, so two buffers are equal only when they wrap the
            // same rented array.
            return Equals(Buffer, other.Buffer);
        }

        public override bool Equals(object obj)
        {
            return obj is DisposableBuffer<T> buffer && Equals(buffer);
        }

        public override int GetHashCode()
        {
            return Buffer.GetHashCode();
        }

        public void Dispose()
        {
            // Every copy of the struct shares one array, so disposing any copy hands it back to
            // the pool. The array must not be used afterwards, including arrays obtained through
            // the implicit conversion.
            ArrayPool<T>.Shared.Return(Buffer);
        }

        public T[] FromDisposableBuffer()
        {
            return Buffer;
        }
    }
}
