using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace

namespace Foundation.Extensions
{
    /// <summary>
    /// Provides a set of static methods for <see cref="IntPtr"/> extensions.
    /// </summary>
    public static class IntPtrExtensions
    {
        /// <summary>
        /// Wraps source unmanaged memory to <see cref="ReadOnlyMemory{T}"/>.
        /// </summary>
        /// <param name="dataPtr">The source pointer.</param>
        /// <param name="length">The length of the unmanaged source memory.</param>
        /// <returns>The <see cref="ReadOnlyMemory{T}"/>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ReadOnlyMemory<byte> ToReadOnlyMemory(this IntPtr dataPtr, int length)
        {
            // Length must be non-negative and no larger than the readable memory at dataPtr, or
            // the copy reads past it.
            var bytes = new byte[length];

            Marshal.Copy(dataPtr, bytes, 0, length);

            // Wraps a fresh managed copy, so the result stays valid after the unmanaged memory is
            // freed.
            return new ReadOnlyMemory<byte>(bytes, 0, length);
        }
    }
}
