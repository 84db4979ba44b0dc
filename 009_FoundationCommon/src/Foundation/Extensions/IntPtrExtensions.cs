/*
 * Copies length bytes from native memory into a new managed array, so the returned memory outlives
 * the source buffer.
 */
namespace Foundation.Extensions;

using System;
using System.Runtime.InteropServices;

public static class IntPtrExtensions
{
    public static ReadOnlyMemory<byte> ToReadOnlyMemory(this IntPtr dataPtr, int length)
    {
        byte[] data = new byte[length];
        Marshal.Copy(dataPtr, data, 0, length);
        return new ReadOnlyMemory<byte>(data, 0, length);
    }

}
