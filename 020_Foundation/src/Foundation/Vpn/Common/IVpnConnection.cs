using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Foundation.Vpn.Common;

public interface IVpnConnection : IExtensibleObject<IVpnConnection>
{
    /// <summary>
    /// Raised when State changes; the event args carry the connection state.
    /// </summary>
    event EventHandler<VpnConnectionStateEventArgs> StateChanged;

    VpnConnectionState State { get; }

    IVpnConnectionInfo Info { get; }

    Guid Id { get; }

    /// <summary>
    /// A task carrying an int result, exposed alongside State as the connection's exhaustion
    /// signal.
    /// </summary>
    Task<int> Exhausted { get; }

    /// <summary>
    /// Create a socket associated with a specific physical network interface, so that 
    /// communication on the socket does not go over the VPN tunnel. 
    /// </summary>
    ValueTask<Socket> CreateProtectedSocket();

    /// <summary>
    /// Releases a socket created by <see cref="CreateProtectedSocket"/>.
    /// </summary>
    ValueTask ReleaseProtectedSocket(Socket socket);
}
