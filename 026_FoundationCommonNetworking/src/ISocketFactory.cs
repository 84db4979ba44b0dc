/*
 * Pairs a socket-creation method with a matching destroy method through which callers hand sockets
 * back.
 */
using System.Net.Sockets;
namespace Foundation.Common.Networking
{
    public interface ISocketFactory
    {
        Socket CreateSocket();

        void DestroySocket(Socket socket);
    }
}
