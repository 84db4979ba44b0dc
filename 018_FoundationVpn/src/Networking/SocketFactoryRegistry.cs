/*
 * Hands out sockets from an optional override factory, falling back to a default factory, and
 * remembers which factory created each socket. Destroying a socket is routed to the factory that
 * created it, so an override can be registered or cleared while sockets are still open without
 * sending them to the wrong factory.
 */
namespace Foundation.Vpn.Networking
{
    using System;
    using System.Collections.Concurrent;
    using System.Net.Sockets;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Common.Networking;

    internal sealed class SocketFactoryRegistry : ISocketFactoryRegistrar, ISocketFactory
    {
        private readonly ISocketFactory defaultFactory;
        /// <summary>
        /// Maps each live socket to its creating factory; concurrent, since sockets may be created
        /// and destroyed on different threads.
        /// </summary>
        private readonly ConcurrentDictionary<Socket, ISocketFactory> socketToFactory;
        private ISocketFactory overrideFactory;

        public SocketFactoryRegistry()
        {
            this.defaultFactory = new DefaultSocketFactory();
            this.socketToFactory = new ConcurrentDictionary<Socket, ISocketFactory>();
        }

        public IDisposable RegisterSocketFactoryOverride(ISocketFactory socketFactory)
        {
            Check.NotNull(socketFactory, nameof(socketFactory));
            this.overrideFactory = socketFactory;
            // Disposing the returned handle sets the override back to null, whichever override is
            // current at that moment.
            return Disposable.Create(this.ClearFactoryOverride);
        }

        Socket ISocketFactory.CreateSocket()
        {
            // The factory is chosen at creation time; a later change of override does not affect
            // this socket.
            var socketFactory = this.overrideFactory ?? this.defaultFactory;
            var result = socketFactory.CreateSocket();
            this.socketToFactory.TryAdd(result, socketFactory);
            return result;
        }

        void ISocketFactory.DestroySocket(Socket socket)
        {
            Check.NotNull(socket, nameof(socket));
            // A socket not created here, or already destroyed, is not found and is silently
            // ignored.
            if (this.socketToFactory.TryRemove(socket, out var factory))
            {
                factory.DestroySocket(socket);
            }
        }

        private void ClearFactoryOverride()
        {
            this.overrideFactory = null;
        }
    }
}
