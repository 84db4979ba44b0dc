/*
 * Rents arrays from the shared ArrayPool and returns them on Dispose, so a using block can scope a
 * temporary buffer. The struct constructor is internal, so the static Rent helper creates
 * instances. Equality follows the identity of the rented array.
 */
using System;
using System.Buffers;

namespace Foundation.Extensions
{
    public static class DisposableBuffer
    {
        #region Public methods

        public static DisposableBuffer<T> Rent<T>(int minimumLength)
        {
            return new DisposableBuffer<T>(minimumLength);
        }

        #endregion
    }

    /// <summary>
    /// Buffer for array pool T[] items.
    /// </summary>
    /// <typeparam name="T">Items type.</typeparam>
    public readonly struct DisposableBuffer<T> : IEquatable<DisposableBuffer<T>>, IDisposable
    {
        #region Private fields

        private readonly T[] _buffer;

        #endregion

        #region Constructors

        /// <summary>
        /// Create buffer with fixed size.
        /// </summary>
        /// <param name="minimumLength">Minimum length of the array to rent.</param>
        internal DisposableBuffer(int minimumLength)
        {
            // ArrayPool may hand back an array longer than minimumLength, so callers must track
            // the length they actually use instead of relying on Buffer.Length.
            _buffer = ArrayPool<T>.Shared.Rent(minimumLength);
        }

        #endregion

        #region Public properties

        public T[] Buffer => _buffer;

        #endregion

        #region Operators

        public static implicit operator T[](DisposableBuffer<T> buffer)
        {
            return buffer.To();
        }

        public static bool operator ==(in DisposableBuffer<T> left, in DisposableBuffer<T> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(in DisposableBuffer<T> left, in DisposableBuffer<T> right)
        {
            return !left.Equals(right);
        }

        #endregion

        #region Public methods

        public bool Equals(DisposableBuffer<T> other)
        {
            // The static object.Equals compares arrays by reference, so two buffers are equal only
            // when they hold the same rented array.
            return Equals(_buffer, other._buffer);
        }

        public override bool Equals(object obj)
        {
            if (obj is DisposableBuffer<T>)
            {
                var buffer = (DisposableBuffer<T>)obj;
                return Equals(buffer);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A default struct holds a null array and hashes to 0.
            return _buffer?.GetHashCode() ?? 0;
        }

        public void Dispose()
        {
            // After this call the array belongs to the pool and may be rented out again, so
            // neither this value nor any copy of it should use Buffer afterwards.
            ArrayPool<T>.Shared.Return(_buffer);
        }

        /// <summary>
        /// Retrieve inner array.
        /// </summary>
        public T[] To()
        {
            return _buffer;
        }

        #endregion
    }
}
