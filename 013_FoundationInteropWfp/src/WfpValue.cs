/*
 * Abstract base and factory for values handed to WFP as FWP_VALUE0. Integers of up to 32 bits
 * become WfpEmbeddedValue instances that store the number inline. 64-bit integers, 16-byte arrays,
 * byte blobs and IPv4 and IPv6 address ranges are copied into unmanaged memory through
 * MemoryReference and wrapped in WfpIndirectValue, which frees that memory on Dispose. IPv4 data
 * is laid out in host byte order and IPv6 data in network order. Code in the assembly later fills
 * a native struct through GetValue.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using Foundation.Annotations;
using Foundation.Interop.Memory;

#endregion

namespace Foundation.Interop.Wfp
{
    public abstract class WfpValue
    {
        /// <summary>
        /// One shared empty value, created in the static constructor.
        /// </summary>
        public static readonly WfpValue Empty;

        static WfpValue()
        {
            Empty = new WfpEmptyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(ulong value)
        {
            // The eight bytes are copied to unmanaged memory, and the pointer slot carries their
            // address instead of the number; BitConverter writes them in machine byte order.
            return new WfpIndirectValue(UnsafeNativeMethods.FWP_DATA_TYPE.FWP_UINT64, MemoryReference.Create(BitConverter.GetBytes(value)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(long value)
        {
            return new WfpIndirectValue(UnsafeNativeMethods.FWP_DATA_TYPE.FWP_INT64, MemoryReference.Create(BitConverter.GetBytes(value)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(uint value)
        {
            return new WfpEmbeddedValue(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(int value)
        {
            return new WfpEmbeddedValue(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(ushort value)
        {
            return new WfpEmbeddedValue(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(short value)
        {
            return new WfpEmbeddedValue(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(byte value)
        {
            return new WfpEmbeddedValue(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(sbyte value)
        {
            return new WfpEmbeddedValue(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue CreateByteBlob(MemoryReference memory)
        {
            // The returned value takes the given memory as is and disposes it when it is disposed.
            return new WfpIndirectValue(UnsafeNativeMethods.FWP_DATA_TYPE.FWP_BYTE_BLOB_TYPE, memory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue CreateByteArray16(byte[] value)
        {
            Check.NotNull(value, nameof(value));
            if (value.Length != 16)
                throw new ArgumentOutOfRangeException(nameof(value), "The value must contain exactly 16 bytes");

            return new WfpIndirectValue(UnsafeNativeMethods.FWP_DATA_TYPE.FWP_BYTE_ARRAY16_TYPE, MemoryReference.Create(value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue Create(IPAddress address)
        {
            Check.NotNull(address, nameof(address));

            switch (address.AddressFamily)
            {
                case AddressFamily.InterNetwork:
                    return Create((uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(address.GetAddressBytes(), 0)));
                case AddressFamily.InterNetworkV6:
                    // IPv6 addresses keep their 16 bytes in network order.
                    return CreateByteArray16(address.GetAddressBytes());
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The address family {0} is not supported", address.AddressFamily));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue CreateIPRangeV4(IPAddress address, IPAddress mask)
        {
            Check.NotNull(address, nameof(address));
            Check.NotNull(mask, nameof(mask));

            if (address.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentOutOfRangeException(nameof(address), "The address must be an IPv4 address");
            if (mask.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentOutOfRangeException(nameof(mask), "The address must be an IPv4 address");

            // Eight bytes: the address in the first four and the mask in the last four.
            byte[] data = new byte[8];

            byte[] addressBytes = Enumerable.Reverse(address.GetAddressBytes()).ToArray();
            byte[] maskBytes = Enumerable.Reverse(mask.GetAddressBytes()).ToArray();

            Buffer.BlockCopy(addressBytes, 0, data, 0, 4);
            Buffer.BlockCopy(maskBytes, 0, data, 4, 4);

            return new WfpIndirectValue(UnsafeNativeMethods.FWP_DATA_TYPE.FWP_V4_ADDR_MASK, MemoryReference.Create(data));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue CreateIPRangeV4(IPAddress address, byte prefix)
        {
            Check.NotNull(address, nameof(address));
            if (address.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException("The address must be an IPv4 address");
            // Prefixes 0 through 32 pass this check.
            if (prefix > 32)
                throw new ArgumentOutOfRangeException(nameof(prefix), "The prefix must be between 16 and 32");

            byte[] data = new byte[8];

            byte[] addressBytes = Enumerable.Reverse(address.GetAddressBytes()).ToArray();
            // Prefix 24 gives 1u << 8 = 256, minus 1 = 0xFF, complemented to 0xFFFFFF00. Prefix 0
            // is handled separately because C# masks a uint shift count to five bits: 1u << 32
            // equals 1, which would yield 0xFFFFFFFF instead of 0. GetBytes writes machine order,
            // matching the reversed address layout on little-endian machines.
            byte[] maskBytes = BitConverter.GetBytes(prefix == 0 ? 0u : ~((1u << (32 - prefix)) - 1));

            Buffer.BlockCopy(addressBytes, 0, data, 0, 4);
            Buffer.BlockCopy(maskBytes, 0, data, 4, 4);

            return new WfpIndirectValue(UnsafeNativeMethods.FWP_DATA_TYPE.FWP_V4_ADDR_MASK, MemoryReference.Create(data));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WfpValue CreateIPRangeV6(IPAddress address, byte prefixLength)
        {
            Check.NotNull(address, nameof(address));
            if (address.AddressFamily != AddressFamily.InterNetworkV6)
                throw new ArgumentException("The address must be an IPv6 address");

            // Seventeen bytes: the 16 address bytes in network order, then one byte holding the
            // prefix length.
            byte[] data = new byte[17];

            Buffer.BlockCopy(address.GetAddressBytes(), 0, data, 0, 16);
            data[16] = prefixLength;

            return new WfpIndirectValue(UnsafeNativeMethods.FWP_DATA_TYPE.FWP_V6_ADDR_MASK, MemoryReference.Create(data));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected WfpValue()
        {
        }

        #region Methods/Operators

        /// <summary>
        /// Each subclass fills the struct's type tag and its union slot, either with an inline
        /// integer, a pointer to owned memory, or zero for the empty value.
        /// </summary>
        internal abstract void GetValue(ref UnsafeNativeMethods.FWP_VALUE0 value);

        #endregion
    }
}
