/*
 * Creates and disposes sockets: CreateSocket returns a new IPv4 TCP stream socket, and
 * DestroySocket disposes one that the caller passes back.
 */
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Foundation.Annotations;

namespace Foundation.Common.Networking
{
    public sealed class DefaultSocketFactory : ISocketFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Socket CreateSocket()
        {
            // Only IPv4 is supported here, so IPv6 endpoints cannot be used with sockets from this
            // method.
            return new Socket(
                AddressFamily.InterNetwork,
                SocketType.Stream,
                ProtocolType.Tcp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DestroySocket([NotNull] Socket socket)
        {
            // A null socket is rejected here, before Dispose is reached.
            Check.NotNull(socket, nameof(socket));

            socket.Dispose();
        }
    }
}
