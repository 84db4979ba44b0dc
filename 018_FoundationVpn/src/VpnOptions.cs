using System.Collections.Generic;
using System.Net;

namespace Foundation.Vpn
{
	/// <summary>
	/// The options of one connection, fixed once built; VpnOptionsBuilder collects them.
	/// </summary>
	public sealed class VpnOptions
	{
		public VpnLocation VirtualLocation { get; internal set; }

		/// <summary>
		/// When set, used as is instead of building one for the attempt.
		/// </summary>
		public string AuthorizationString { get; internal set; }

		public bool EnableIPLeakPrevention { get; internal set; }
		public bool EnableBypassDomains { get; internal set; }
		public IReadOnlyCollection<string> BypassDomains { get; internal set; }
		public IReadOnlyCollection<string> BypassApps { get; internal set; }
		public bool EnableRouteDomains { get; internal set; }
		public IReadOnlyCollection<string> RouteDomains { get; internal set; }
		public IReadOnlyCollection<string> RouteApps { get; internal set; }
		public bool KillSwitch { get; internal set; }
		public bool LocalNetworkAccess { get; internal set; }

		public IPAddress LocalAddress { get; internal set; }
		public IPAddress RemoteAddress { get; internal set; }
		public IPAddress NetworkMask { get; internal set; }
		public IPAddress DnsAddress { get; internal set; }
		public bool EnableDhcp { get; internal set; }

		public static VpnOptionsBuilder Builder(VpnLocation virtualLocation)
		{
			return new VpnOptionsBuilder(virtualLocation);
		}

		internal VpnOptions Clone()
		{
			return (VpnOptions)MemberwiseClone();
		}
	}
}
