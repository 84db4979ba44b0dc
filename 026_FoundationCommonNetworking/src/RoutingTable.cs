namespace Foundation.Common.Networking
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using Foundation.Annotations;
    using Foundation.Common.Interop;

    /// <summary>
    /// Finds which local interface address the OS would route through to reach a remote IPv4 host.
    /// </summary>
    public static class RoutingTable
    {
        /// <summary>
        ///     Queries the local routing interface over which to communicate with a remote node
        /// </summary>
        /// <param name="remote">The remote node</param>
        /// <returns>The IP of the interface</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPAddress QueryRoutingInterface(IPAddress remote)
        {
            Check.NotNull(remote, nameof(remote));
            if (remote.AddressFamily != AddressFamily.InterNetwork)
            {
                // Only IPv4 is accepted because the shared query socket is created for
                // InterNetwork and cannot route other families.
                throw new ArgumentOutOfRangeException(nameof(remote), "IPv4 Only");
            }

            return QueryRoutingInterface(IPv4.QuerySocket, remote);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IPAddress QueryRoutingInterface(Socket socket, IPAddress address)
        {
            // Port 0 is used because only the address matters for the routing lookup.
            var remoteEndPoint = new IPEndPoint(address, 0);
            var sa = remoteEndPoint.Serialize();
            var send = new byte[sa.Size];

            for (var i = 0; i < sa.Size; i++)
            {
                send[i] = sa[i];
            }

            // The reply is a sockaddr of the same family, so a buffer the size of the request
            // holds it.
            var received = new byte[send.Length];

            // The OS fills the buffer with the local interface address chosen for that
            // destination, and nothing is sent on the wire.
            socket.IOControl(IOControlCode.RoutingInterfaceQuery, send, received);

            // The reply is copied back into the SocketAddress so that Create can parse it into an
            // endpoint.
            for (var i = 0; i < sa.Size; i++)
            {
                sa[i] = received[i];
            }

            return ((IPEndPoint)remoteEndPoint.Create(sa)).Address;
        }

        /// <summary>
        /// Gets the management info (such as the metric) of an interface for an address family.
        /// </summary>
        public static NetworkInterfaceManagementInfo GetInterfaceInfo(NetworkInterfaceIndex interfaceIndex, AddressFamily addressFamily)
        {
            return IPInterface.GetInterfaceInfo(interfaceIndex, addressFamily);
        }

        /// <summary>
        /// Gets the next hop of the default route the system prefers for an address family.
        /// </summary>
        /// <exception cref="NetworkInformationException">No default route with a gateway exists.</exception>
        public static IPAddress GetDefaultGatewayAddress(AddressFamily addressFamily)
        {
            // The system ranks routes by route metric plus interface metric.
            var best = UnsafeNativeMethods.EnumIpForwardTable(addressFamily)
                .Where(row => row.DestinationPrefix.PrefixLength == 0)
                .Select(row => new { Gateway = ToIPAddress(row.NextHop), Metric = (long)row.Metric + GetInterfaceInfo((NetworkInterfaceIndex)(int)row.InterfaceIndex, addressFamily).Metric })
                .Where(route => route.Gateway != null && !route.Gateway.Equals(IPAddress.Any) && !route.Gateway.Equals(IPAddress.IPv6Any))
                .OrderBy(route => route.Metric)
                .FirstOrDefault();

            if (best == null)
            {
                throw new NetworkInformationException(1168); // ERROR_NOT_FOUND
            }

            return best.Gateway;
        }

        /// <summary>
        /// Gets the index of the interface the system would use to reach the address.
        /// </summary>
        /// <exception cref="NetworkInformationException">The lookup failed.</exception>
        public static NetworkInterfaceIndex GetBestInterfaceForAddress(IPAddress address)
        {
            Check.NotNull(address, nameof(address));

            var sa = new IPEndPoint(address, 0).Serialize();
            var buffer = new byte[sa.Size];
            for (var i = 0; i < sa.Size; i++)
            {
                buffer[i] = sa[i];
            }

            var error = UnsafeNativeMethods.GetBestInterfaceEx(buffer, out var index);
            if (error != 0)
            {
                throw new NetworkInformationException(error);
            }

            return (NetworkInterfaceIndex)(int)index;
        }

        private static IPAddress ToIPAddress(UnsafeNativeMethods.SOCKADDR_INET address)
        {
            switch ((AddressFamily)address.si_family)
            {
                case AddressFamily.InterNetwork:
                    return address.Ipv4.sin_addr.ToIPAddress();
                case AddressFamily.InterNetworkV6:
                    return address.Ipv6.sin6_addr.ToIPAddress(address.Ipv6.sin6_scope_id);
                default:
                    return null;
            }
        }

        internal static class IPv4
        {
            /// <summary>
            /// One UDP socket is shared by every query and stays open for the life of the process.
            /// </summary>
            internal static readonly Socket QuerySocket;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static IPv4()
            {
                QuerySocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            }
        }
    }
}
