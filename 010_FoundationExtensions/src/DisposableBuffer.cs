using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using static System.Math;

// ReSharper disable once CheckNamespace
namespace Foundation.Extensions
{
    /// <summary>
    /// Provides a set of static methods of disposable buffer.
    /// </summary>
    public static class DisposableBuffer
    {
        /// <summary>
        /// Rents an array of the specified size.
        /// </summary>
        /// <typeparam name="T">The array type is based on.</typeparam>
        /// <param name="minimumLength">The minimum buffer size.</param>
        /// <returns>The new instance of the <see cref="DisposableBuffer{T}"/>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DisposableBuffer<T> Rent<T>(int minimumLength)
        {
            return new DisposableBuffer<T>(minimumLength);
        }
    }

    /// <summary>
    /// Rented disposable buffer.
    /// </summary>
    /// <typeparam name="T">The array type is based on.</typeparam>
    public readonly struct DisposableBuffer<T> : IEquatable<DisposableBuffer<T>>, IDisposable
    {
        private readonly T[] buffer;

        /// <summary>
        /// Initializes a new instance of the <see cref = "DisposableBuffer{T}"/> struct.
        /// </summary>
        /// <param name = "minimumLength"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DisposableBuffer(int minimumLength)
        {
            // The pool may hand back a larger array than requested, with stale contents from
            // earlier renters; callers must track their own length and not trust Length.
            buffer = ArrayPool<T>.Shared.Rent(minimumLength);
        }

        /// <summary>
        /// Returns the raw buffer.
        /// </summary>
        public T[] Buffer
        {
            // Still returns the array after Dispose, so any use after disposal touches memory
            // another renter may own.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => buffer;
        }

        /// <summary>
        /// Defines an implicit conversion of a <see cref = "DisposableBuffer{T}"/> to an array of <typeparamref name="T"/>.
        /// </summary>
        /// <param name = "buffer"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator T[](DisposableBuffer<T> buffer)
        {
            // The conversion does not transfer ownership; the array still goes back to the pool
            // when this buffer is disposed.
            return buffer.To();
        }

        /// <summary>
        /// Determines whether the first <paramref name="left"/> and second <paramref name="right"/> buffer are the same.
        /// </summary>
        /// <param name="left">The first buffer.</param>
        /// <param name="right">The second buffer.</param>
        /// <returns>True if <paramref name="left"/> and <paramref name="right"/> are the same; otherwise - false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator==(in DisposableBuffer<T> left, in DisposableBuffer<T> right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether the first <paramref name="left"/> and second <paramref name="right"/> buffer are different.
        /// </summary>
        /// <param name="left">The first buffer.</param>
        /// <param name="right">The second buffer.</param>
        /// <returns>True if <paramref name="left"/> and <paramref name="right"/> are the different; otherwise - false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator!=(in DisposableBuffer<T> left, in DisposableBuffer<T> right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Indicates whether the current <see cref="T:System.IEquatable{T}"/> object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <see langword="true"/> if the current object is equal to the <paramref name="other"/> parameter; otherwise, <see langword="false"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(DisposableBuffer<T> other)
        {
            // Compares array references, so two buffers are equal only when they wrap the same
            // rented array, never by contents.
            return Equals(Buffer, other.Buffer);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current buffer.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object? obj)
        {
            return obj is DisposableBuffer<T> buffer && Equals(buffer);
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode() => Buffer?.GetHashCode() ?? 0;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Returns the array to the shared pool; disposing a copy of this struct as well
            // returns the same array twice, because the struct is copied by value.
            ArrayPool<T>.Shared.Return(Buffer);
        }

        /// <summary>
        /// Returns the raw buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T[] To()
        {
            return Buffer;
        }
    }
}
