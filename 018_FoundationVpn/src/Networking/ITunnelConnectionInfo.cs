/*
 * Gives the server endpoint and remote address of the tunnel; IVpnConnectionInfo declares the same
 * two members.
 */
using System.Net;
using JetBrains.Annotations;

namespace Foundation.Vpn.Networking
{
	public interface ITunnelConnectionInfo
	{
		IPEndPoint ServerEndPoint { get; }
		IPAddress RemoteAddress { get; }
	}
}
