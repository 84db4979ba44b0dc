/*
 * Copies a given number of bytes from unmanaged memory into a new managed buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Extensions
{
    public static class IntPtrExtensions
    {
        public static ReadOnlyMemory<byte> ToReadOnlyMemory(this IntPtr dataPtr, int length)
        {
            byte[] buffer = new byte[length];

            // When the length is zero, the pointer is never read, so any pointer value works.
            if (length == 0) { return buffer; }

            Marshal.Copy(dataPtr, buffer, 0, length);

            return new ReadOnlyMemory<byte>(buffer, 0, length);
        }

        public static byte[] ToArray(this IntPtr dataPtr, int length)
        {
            byte[] data = new byte[length];
            if (length == 0) { return data; }

            Marshal.Copy(dataPtr, data, 0, length);
            return data;
        }
    }
}
