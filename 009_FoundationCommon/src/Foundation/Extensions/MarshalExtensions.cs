namespace Foundation.Extensions;
using System;

using System.Runtime.InteropServices;
using Foundation.Annotations;

public static class MarshalExtensions
{
    /// <summary>
    /// Calls PtrToStructure
    /// </summary>
    /// <typeparam name="T">Type of struct to create</typeparam>
    /// <param name="pointer">Pointer to struct data</param>
    /// <returns>Newly initialized struct</returns>
    public static T PtrToStructure<T>(this IntPtr pointer)
    {
        return (T)Marshal.PtrToStructure(pointer, typeof(T));
    }

    /// <summary>
    /// Offsets an IntPtr
    /// </summary>
    /// <param name="pointer">Pointer to offset</param>
    /// <param name="offset">Offset amount (in bytes)</param>
    public static IntPtr Offset(this IntPtr pointer, long offset)
    {
        // Goes through Int64 so the byte offset adds without truncating on 64-bit pointers.
        return new IntPtr(pointer.ToInt64() + offset);
    }

    /// <summary>
    /// Reads destination.Length structs laid out back to back from source.
    /// </summary>
    public static void CopyTo<T>(this IntPtr source, T[] destination)
    {
        Check.NotNull(destination, nameof(destination));

        IntPtr ptr = source;

        for (long i = 0; i < destination.Length; i++)
        {
            destination[i] = ptr.PtrToStructure<T>();
            // Steps by the marshalled size of T, not its managed size; e.g. 8-byte structs at 0,
            // 8, 16.
            ptr = ptr.Offset(Marshal.SizeOf(typeof(T)));
        }
    }

    /// <summary>
    /// Like the overload above but reads only count structs.
    /// </summary>
    public static void CopyTo<T>(this IntPtr source, T[] destination, long count)
    {
        Check.NotNull(destination, nameof(destination));

        // count may not exceed destination.Length or go below 0.
        Check.InRange(ref count, nameof(count), 0, destination.Length);

        IntPtr ptr = source;

        for (long i = 0; i < count; i++)
        {
            destination[i] = ptr.PtrToStructure<T>();
            ptr = ptr.Offset(Marshal.SizeOf(typeof(T)));
        }
    }
}
