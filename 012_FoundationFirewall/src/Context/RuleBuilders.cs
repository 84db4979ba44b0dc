using System.Net;
using System.Net.Sockets;
using Foundation.Common.Networking;
using Foundation.Firewall.Rules;

namespace Foundation.Firewall.Context
{
	/// <summary>
	/// Sets the conditions of one filtering rule; Build returns the rule.
	/// </summary>
	public sealed class FilteringRuleBuilder
	{
		private readonly FilteringRule mRule;

		internal FilteringRuleBuilder(string name)
		{
			mRule = new FilteringRule(name);
		}

		public FilteringRuleBuilder WithFilteringFlags(FilteringFlags flags) { mRule.Flags = flags; return this; }

		public FilteringRuleBuilder WithDirection(FilteringRuleDirection direction) { mRule.Direction = direction; return this; }

		public FilteringRuleBuilder WithAddressFamily(AddressFamily addressFamily) { mRule.AddressFamily = addressFamily; return this; }

		public FilteringRuleBuilder WithProtocol(ProtocolType protocol) { mRule.Protocol = protocol; return this; }

		public FilteringRuleBuilder WithLocalIPAddress(IPAddress address) { mRule.LocalIPAddress = address; return this; }

		public FilteringRuleBuilder WithRemoteIPAddress(IPAddress address) { mRule.RemoteIPAddress = address; return this; }

		public FilteringRuleBuilder WithRemoteIPNetworkPrefix(IPNetworkPrefix prefix) { mRule.RemoteIPNetworkPrefix = prefix; return this; }

		public FilteringRuleBuilder WithLocalPort(int port) { mRule.LocalPort = port; return this; }

		public FilteringRuleBuilder WithRemotePort(int port) { mRule.RemotePort = port; return this; }

		public FilteringRuleBuilder WithProcessName(string processName) { mRule.ProcessName = processName; return this; }

		public FilteringRule Build() => mRule;
	}

	/// <summary>
	/// Sets the process and new local address of one binding rule; Build returns the rule.
	/// </summary>
	public sealed class BindingRuleBuilder
	{
		private readonly BindingRule mRule = new BindingRule();

		internal BindingRuleBuilder()
		{
		}

		public BindingRuleBuilder WithProcessName(string processName) { mRule.ProcessName = processName; return this; }

		public BindingRuleBuilder WithAddressFamily(AddressFamily addressFamily) { mRule.AddressFamily = addressFamily; return this; }

		public BindingRuleBuilder WithNewLocalIPAddress(IPAddress address) { mRule.NewLocalIPAddress = address; return this; }

		public BindingRuleBuilder WithFilteringFlags(FilteringFlags flags) { mRule.Flags = flags; return this; }

		public BindingRule Build() => mRule;
	}
}
