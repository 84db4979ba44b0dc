using System;
using System.Net;
using System.Net.Sockets;
using Foundation.Common.Networking;

namespace Foundation.Firewall.Rules
{
	/// <summary>
	/// What a filtering rule does with the traffic it matches.
	/// </summary>
	[Flags]
	public enum FilteringFlags
	{
		None = 0,
		/// <summary>Permits the traffic.</summary>
		Allow = 1,
		/// <summary>Blocks the traffic.</summary>
		Block = 2,
		/// <summary>Hands the traffic to the filtering thread (its events), which lets it pass.</summary>
		Filter = 4,
		/// <summary>Permits the traffic in the sub-layer, ahead of the rules of lower priority.</summary>
		Sublayer = 8,
		/// <summary>Matches IP packets rather than connections.</summary>
		FilterAsIPPackets = 16
	}

	public enum FilteringRuleDirection
	{
		/// <summary>Outbound connections and inbound ones alike.</summary>
		Both,
		In,
		Out
	}

	/// <summary>
	/// A rule a firewall module asks for; unset conditions match any traffic.
	/// </summary>
	public sealed class FilteringRule
	{
		internal FilteringRule(string name)
		{
			Name = name;
		}

		public string Name { get; }

		public FilteringFlags Flags { get; internal set; }

		public FilteringRuleDirection Direction { get; internal set; }

		public AddressFamily? AddressFamily { get; internal set; }

		public ProtocolType? Protocol { get; internal set; }

		public IPAddress LocalIPAddress { get; internal set; }

		public IPAddress RemoteIPAddress { get; internal set; }

		public IPNetworkPrefix RemoteIPNetworkPrefix { get; internal set; }

		public int? LocalPort { get; internal set; }

		public int? RemotePort { get; internal set; }

		public string ProcessName { get; internal set; }

		public override string ToString() => Name;
	}

	/// <summary>
	/// Binds the sockets of a process to another local address, e.g. the primary adapter's, so
	/// its traffic leaves outside the tunnel.
	/// </summary>
	public sealed class BindingRule
	{
		public string ProcessName { get; internal set; }

		public AddressFamily AddressFamily { get; internal set; }

		public IPAddress NewLocalIPAddress { get; internal set; }

		public FilteringFlags Flags { get; internal set; }
	}
}
