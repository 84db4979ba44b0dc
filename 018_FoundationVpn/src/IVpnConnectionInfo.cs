/*
 * Describes a connection: its backend mode, protocol and version, session and attempt ids, and
 * virtual location. It also gives the primary and virtual adapter indexes, the server endpoint and
 * remote address, the bypass and route domain flags, the credentials and the server name.
 * GetStatistics is a method that returns its VpnConnectionCounters.
 */
using System;
using System.Net;
using Foundation.Common.Networking;
using NLog;

namespace Foundation.Vpn
{
	public interface IVpnConnectionInfo {
		VpnBackendMode BackendMode { get; }
		string ProtocolVersion { get; }
		string Protocol { get; }
		Guid SessionId { get; }
		Guid AttemptId { get; }
		VpnLocation VirtualLocation { get; }
		NetworkInterfaceIndex PrimaryNetworkAdapterId { get; }
		NetworkInterfaceIndex VirtualNetworkAdapterId { get; }
		IPEndPoint ServerEndPoint { get; }
		IPAddress RemoteAddress { get; }
		bool EnableBypassDomains { get; }
		bool EnableRouteDomains { get; }
		NetworkCredential Credentials { get; }
		string ServerName { get; }
		VpnConnectionCounters GetStatistics();
	}
}
