/*
 * Relays socket creation and closure for a VPN connection to subscribers through two events, and
 * records the owning connection's Id when it is attached as an extension.
 */
using System;
using Foundation.Common;
using System.ServiceModel;
using Foundation.Vpn.Common;
using Foundation.Common.Networking;

namespace Foundation.Vpn.Hydra
{
	internal sealed class HydraConnectionTransportNotify : IVpnConnectionTransportNotify, IExtension<IVpnConnection>
	{
		public event ValueEventHandler<SocketInfo>	TransportCreated;
		public event ValueEventHandler<SocketInfo>	TransportClosed;

		public Guid ConnectionId { get; private set; }

		internal void OnSocketCreated( SocketInfo socketInfo )
		{
			TransportCreated.SafeEmit( this, socketInfo );
		}

		internal void OnSocketClosed( SocketInfo socketInfo )
		{
			TransportClosed.SafeEmit( this, socketInfo );
		}

		public void Attach( IVpnConnection owner )
		{
			ConnectionId = owner.Id;
		}

		/// <summary>
		/// Detaching leaves ConnectionId holding the last owner's Id.
		/// </summary>
		public void Detach( IVpnConnection owner )
		{}
    }
}
