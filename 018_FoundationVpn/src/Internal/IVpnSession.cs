/*
 * Contract for a VPN session bound to one protocol. Start, restart and stop each take a reason and
 * yield a connection, but stop accepts no cancellation token. ConnectionBroken carries the broken
 * connection's info.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;

namespace Foundation.Vpn.Internal
{
    internal interface IVpnSession : IDisposable, IAsyncDisposable
    {
        event EventHandler<ValueEventArgs<IVpnConnectionInfo>> ConnectionBroken;

        IVpnProtocol Protocol { get; }
        
        Task<IVpnConnection> StartAsync(Reason reason, CancellationToken cancellationToken);

        Task<IVpnConnection> RestartAsync(Reason reason, CancellationToken cancellationToken);

        Task<IVpnConnection> StopAsync(Reason reason);
    }
}
