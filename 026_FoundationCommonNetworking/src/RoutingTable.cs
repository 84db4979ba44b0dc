namespace Foundation.Common.Networking
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using Foundation.Annotations;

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
