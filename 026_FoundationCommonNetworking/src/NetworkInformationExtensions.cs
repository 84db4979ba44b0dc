/*
 * Extension checks on IP addresses that return false for null input instead of throwing. The
 * null-conditional operator turns a missing address into a null family, and a null family never
 * equals a real one.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace Foundation.Common.Networking
{
    public static class NetworkInformationExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAny(this UnicastIPAddressInformation addressInfo)
        {
            IPAddress address = addressInfo?.Address;
            return object.Equals(address, IPAddress.Any)
                || object.Equals(address, IPAddress.IPv6Any);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAny(this IPAddress address)
        {
            return object.Equals(address, IPAddress.Any)
                || object.Equals(address, IPAddress.IPv6Any);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsIpV4(this IPAddress address)
        {
            return address?.AddressFamily == AddressFamily.InterNetwork;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsIpV6(this IPAddress address)
        {
            return address?.AddressFamily == AddressFamily.InterNetworkV6;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Match(this IPAddress address, AddressFamily addressFamily)
        {
            return address?.AddressFamily == addressFamily;
        }
    }
}
