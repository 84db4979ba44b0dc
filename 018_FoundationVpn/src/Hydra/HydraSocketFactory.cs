using System.Net.Sockets;
using Foundation.Annotations;
using Foundation.Common.Interop;
using Foundation.Common.Networking;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Networking;
using NLog;

namespace Foundation.Vpn.Hydra
{
    /// <summary>
    /// <see cref="ISocketFactory"/> that forwards calls to the <see cref="MelraDor"/>.
    /// </summary>
    internal sealed class HydraSocketFactory : ISocketFactory
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private readonly MelraDor _host;

        public HydraSocketFactory([NotNull]MelraDor host)
        {
            Check.NotNull(host, nameof(host));
            _host = host;
        }

        /// <summary>
        /// Creates a "protected" socket that will bypass the VPN service.
        /// </summary>
        public Socket CreateSocket()
        {
            // Only ExtProcException is logged here; it is still rethrown so the caller sees the
            // failure, and other exception types pass through unlogged.
            try
            {
                return _host.CreateProtectedSocket();
            }
            catch (ExtProcException error)
            {
                Logger.Error(error, "Failed to create protected socket.");
                throw;
            }
        }

        /// <summary>
        ///  Deletes previously created "protective" socket.
        /// </summary>
        /// <param name="socket">Socket to destroy.</param>
        public void DestroySocket(Socket socket)
        {
            // Same pattern as creation: log ExtProcException, then rethrow unchanged.
            try
            {
                _host.ReleaseProtectedSocket(socket);
            }
            catch (ExtProcException error)
            {
                Logger.Error(error, "Failed to delete protected socket.");
                throw;
            }
        }
    }
}
