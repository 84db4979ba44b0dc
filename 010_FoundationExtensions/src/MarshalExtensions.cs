using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Foundation.Annotations;

// ReSharper disable once CheckNamespace
namespace Foundation.Extensions
{
    /// <summary>
    /// Provides a set of static methods for marshalling extensions.
    /// </summary>
    public static class MarshalExtensions
    {
        /// <summary>
        /// Converts the unmanaged memory pointer to the managed object of specific type.
        /// </summary>
        /// <typeparam name="T">The type of the object this method may be called on.</typeparam>
        /// <param name="pointer">Unmanaged memory pointer.</param>
        /// <returns>New instance of manage object.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T PtrToStructure<T>(this nint pointer)
        {
            // T must have a marshalable layout; the result is a new managed copy of the unmanaged
            // data.
            return (T) Marshal.PtrToStructure(pointer, typeof(T))!;
        }

        /// <summary>
        /// Increases the input pointer value by the specified offset.
        /// </summary>
        /// <param name="pointer">The input pointer.</param>
        /// <param name="offset">The specified offset.</param>
        /// <returns>The allocation-based pointer.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static nint Offset(this IntPtr pointer, long offset)
        {
            // Goes through Int64 so adding the offset cannot truncate on 64-bit processes.
            return new IntPtr(pointer.ToInt64() + offset);
        }

        /// <summary>
        /// Copies the source unmanaged pointer to the managed object.
        /// </summary>
        /// <typeparam name="T">The type of the object this method may be called on.</typeparam>
        /// <param name="source">The managed instance of the structured object.</param>
        /// <param name="destination">Unmanaged memory pointer.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyTo<T>(this nint source, [NotNull] T[] destination)
        {
            Check.NotNull(destination, nameof(destination));

            nint sourcePointer = source;

            for (long index = 0;
                index < destination.Length;
                index++)
            {
                destination[index] = PtrToStructure<T>(sourcePointer);
                // Steps by the marshaled size of T, not its managed size; for example, with
                // 12-byte structs element 3 is read at source plus 36.
                sourcePointer = Offset(sourcePointer, Marshal.SizeOf(typeof(T)));
            }
        }

        /// <summary>
        /// Copies the source unmanaged pointer to the managed object.
        /// </summary>
        /// <typeparam name="T">The type of the object this method may be called on.</typeparam>
        /// <param name="source">The managed instance of the structured object.</param>
        /// <param name="destination">Unmanaged memory pointer.</param>
        /// <param name="count">Limit of iterations.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyTo<T>(this nint source, [NotNull] T[] destination, long count)
        {
            Check.NotNull(destination, nameof(destination));
            // Clamps or rejects count outside 0 to destination.Length so the loop never writes
            // past the array.
            Check.InRange(ref count, nameof(count), 0, destination.Length);
            var sourcePointer = source;

            for (long index = 0;
                index < count;
                index++)
            {
                destination[index] = sourcePointer.PtrToStructure<T>();
                // The source memory must hold at least count contiguous elements of
                // Marshal.SizeOf(T) bytes each.
                sourcePointer = sourcePointer.Offset(Marshal.SizeOf(typeof(T)));
            }
        }
    }
}
