using System.Collections.Generic;
using System.Net;

namespace Foundation.Common.Networking
{
	/// <summary>
	/// Address ranges that stay on the local network and are never routed to the internet.
	/// </summary>
	public static class ReservedNetworks
	{
		/// <summary>
		/// RFC 1918 private ranges, IPv4 link-local (RFC 3927) and IPv6 link-local (RFC 4291).
		/// </summary>
		public static readonly IReadOnlyList<IPNetworkPrefix> PrivateNetworks = new[]
		{
			IPNetworkPrefix.Create(IPAddress.Parse("10.0.0.0"), 8),
			IPNetworkPrefix.Create(IPAddress.Parse("172.16.0.0"), 12),
			IPNetworkPrefix.Create(IPAddress.Parse("192.168.0.0"), 16),
			IPNetworkPrefix.Create(IPAddress.Parse("169.254.0.0"), 16),
			IPNetworkPrefix.Create(IPAddress.Parse("fe80::"), 10),
		};
	}
}
