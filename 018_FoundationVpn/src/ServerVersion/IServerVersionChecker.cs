/*
 * Asynchronously gets server version info for a connection, with a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.ServerVersion
{
    public interface IServerVersionChecker
    {
        Task<ServerVersionInfo> GetServerVersion(IVpnConnectionInfo vpnConnectionInfo, CancellationToken token);
    }
}
