/*
 * Declares the operations that carry out an automatic connect, reconnect or disconnect; each one
 * takes a reason and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.Auto
{
    using Foundation.Common;

    public interface IVpnAutoConnectDisconnectExecutor
    {
        Task ExecuteConnectAsync(Reason reason, CancellationToken cancellationToken);
        Task ExecuteReconnectAsync(Reason reason, CancellationToken cancellationToken);
        Task ExecuteDisconnectAsync(Reason reason, CancellationToken cancellationToken);
    }
}
