/*
 * Connection extension that raises socket details when transports are created or closed, and
 * exposes a connection id.
 */
using Foundation.Common;
using Foundation.Common.Networking;
using System;
using System.ServiceModel;

namespace Foundation.Vpn.Common;

public interface IVpnConnectionTransportNotify : IExtension<IVpnConnection>
{
    event ValueEventHandler<SocketInfo> TransportCreated;

    event ValueEventHandler<SocketInfo> TransportClosed;

    Guid ConnectionId { get; }
}
