/*
 * Reads managed values from raw unmanaged addresses: marshalled structures, UTF-16 strings, enums,
 * and two kinds of boolean. The CopyTo overloads treat the source as a packed array, reading one
 * element and then moving ahead by Marshal.SizeOf of T through Offset.
 */
using Foundation.Annotations;
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Foundation.Common.Extensions
{
    public static class MarshalExtensions
    {
        public static T PtrToStructure<T>(this nint pointer)
        {
            return (T)Marshal.PtrToStructure(pointer, typeof(T));
        }

        public static string PtrToUnicodeString(this nint pointer)
        {
            return Marshal.PtrToStringUni(pointer);
        }

        public static string PtrToUnicodeString(this nint pointer, int length)
        {
            return Marshal.PtrToStringUni(pointer, length);
        }

        public static nint Offset(this IntPtr pointer, long offset)
        {
            // Adding as 64-bit integers keeps the arithmetic from being cut short in a 64-bit
            // process.
            return new IntPtr((pointer.ToInt64() + offset));
        }

        public static void CopyTo<T>(this nint source, T[] destination)
        {
            destination = Check.NotNull(destination, nameof(destination));
            nint nextPtr = source;

            // Element i is read from source plus i times the element size. With an 8-byte struct,
            // element 2 is read at source + 16.
            for (long i = 0; i < destination.Length; i++)
            {
                destination[i] = PtrToStructure<T>(nextPtr);
                nextPtr = Offset(nextPtr, Marshal.SizeOf(typeof(T)));
            }
        }

        public static void CopyTo<T>(this nint source, T[] destination, long count)
        {
            destination = Check.NotNull(destination, nameof(destination));

            // Bounds the count by the destination length, so the loop never writes past the end of
            // the array.
            Check.InRange(ref count, 0L, (long)destination.Length, nameof(count));

            nint nextPtr = source;

            for (long i = 0; i < count; i++)
            {
                destination[i] = PtrToStructure<T>(nextPtr);
                nextPtr = Offset(nextPtr, Marshal.SizeOf(typeof(T)));
            }
        }

        public static TEnum PtrToEnumValue<TEnum>(this nint source) where TEnum : Enum
        {
            var type = typeof(TEnum);

            var underlyingType = Enum.GetUnderlyingType(type);
            var size = Marshal.SizeOf(underlyingType);

            TEnum val;
            // The number of bytes read matches the enum's underlying type. A byte-backed enum
            // reads 1 byte, and an int-backed enum reads 4.
            switch (size)
            {
                case 1:
                    val = (TEnum)Enum.ToObject(type, Marshal.ReadByte(source));
                    break;

                case 2:
                    val = (TEnum)Enum.ToObject(type, Marshal.ReadInt16(source));
                    break;

                case 4:
                    val = (TEnum)Enum.ToObject(type, Marshal.ReadInt32(source));
                    break;

                case 8:
                    val = (TEnum)Enum.ToObject(type, Marshal.ReadInt64(source));
                    break;

                default:
                    throw new InvalidOperationException(string.Format(
                        CultureInfo.InvariantCulture,
                        "Enum {0} has an underlying type of {1}, with a size of {2} which is not supported",
                        type.Name,
                        underlyingType.Name,
                        size));
            }

            return val;
        }

        public static bool PtrToBool(this nint source)
        {
            // Reads a 4-byte integer, the Win32 BOOL layout; any non-zero value counts as true.
            return Marshal.ReadInt32(source) != 0;
        }

        public static bool PtrToBoolean(this nint source)
        {
            // Reads a single byte, for one-byte boolean fields; any non-zero value counts as true.
            return Marshal.ReadByte(source) != 0;
        }
    }
}
