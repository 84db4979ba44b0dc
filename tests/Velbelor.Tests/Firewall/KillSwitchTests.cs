using System;
using System.Linq;
using System.Net.Sockets;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Firewall.Modules.KillSwitch;
using Foundation.Firewall.Rules;
using Foundation.Vpn;
using Xunit;

namespace Velbelor.Tests.Firewall
{
	public class KillSwitchTests
	{
		private sealed class Flag : IValueProvider<Bool>, IValuable<Bool>
		{
			private Bool mValue = Bool.False;

			public event EventHandler<ValueEventArgs<Bool>> ValueChanged;

			public Bool Value
			{
				get => mValue;
				set { mValue = value; ValueChanged?.Invoke(this, new ValueEventArgs<Bool>(value)); }
			}
		}

		private sealed class SessionEvents : IVpnSessionEvents
		{
			public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionStarted;
			public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionRestarted;
			public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionEnded;
			public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> ConnectionBroken;
			public event EventHandler<ValueEventArgs<Reason>> SessionAutoTerminated;
			public event EventHandler<FailedToConnectEventArgs> FailedToConnect;

			public void Start() => SessionStarted?.Invoke(this, new ValueEventArgs<IVpnConnectionInfo>(null));

			public void Break() => ConnectionBroken?.Invoke(this, new ValueEventArgs<IVpnConnectionInfo>(null));
		}

		[Fact]
		public void BlocksAllButLocalSubnets_AfterAConnectedSessionBreaks_UntilReconnectedOrSwitchedOff()
		{
			var consumer = new FirewallTests.RecordingConsumer();
			var settings = new FirewallTests.Settings { Enabled = true };
			var wasConnected = new Flag { Value = true };
			var session = new SessionEvents();
			FirewallTests.CreateFirewall(consumer, new KillSwitchFirewallModule(settings, wasConnected, new Flag(), session)).Initialize();
			Assert.Empty(consumer.Calls.Last());

			session.Break();
			var rules = consumer.Calls.Last();
			Assert.Equal(new[] { ProtocolType.Icmp, ProtocolType.IcmpV6, ProtocolType.Udp }, rules.Take(3).Select(r => r.Protocol.Value).ToArray());
			Assert.All(rules.Take(3), r => Assert.True(r.Flags.HasFlag(FilteringFlags.Block)));
			Assert.Equal(53, rules[2].RemotePort);
			Assert.Equal(global::Foundation.Common.Networking.ReservedNetworks.PrivateNetworks, rules.Skip(3).Take(rules.Length - 4).Select(r => r.RemoteIPNetworkPrefix));
			Assert.All(rules.Skip(3).Take(rules.Length - 4), r => Assert.Equal(FilteringFlags.Allow, r.Flags));
			// The last rule blocks everything else: no condition at all.
			Assert.Equal(FilteringFlags.Block, rules.Last().Flags);
			Assert.Null(rules.Last().Protocol);
			Assert.Null(rules.Last().RemoteIPNetworkPrefix);

			session.Start();
			Assert.Empty(consumer.Calls.Last());

			// A first attempt that fails never blocks.
			wasConnected.Value = false;
			session.Break();
			Assert.Empty(consumer.Calls.Last());

			wasConnected.Value = true;
			session.Break();
			Assert.NotEmpty(consumer.Calls.Last());
			settings.Enabled = false;
			Assert.Empty(consumer.Calls.Last());
		}
	}
}
