using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.Common.Networking.DomainName;
using Foundation.Firewall.Events;
using Foundation.Firewall.Modules.BypassDomains;
using Foundation.Firewall.Modules.BypassProcesses;
using Foundation.Firewall.Rules;
using Xunit;
using INetworkAdapterInfoService = Foundation.Vpn.Networking.INetworkAdapterInfoService;

namespace Velbelor.Tests.Firewall
{
	public class BypassTests
	{
		private sealed class Adapters : INetworkAdapterInfoService, INetworkInterfaceCatalog
		{
			public event EventHandler InfoChanged;

			public NetworkInterfaceIndex PrimaryAdapterInterfaceIndex => new NetworkInterfaceIndex(7);

			public NetworkInterfaceIndex TunnelAdapterInterfaceIndex => new NetworkInterfaceIndex(8);

			public IEnumerable<NetworkInterface> GetAllNetworkInterfaces() => new NetworkInterface[0];
		}

		private sealed class Domains : IBypassDomainsSettings, IBypassDomainRoutingService, IDnsPacketParser, IDnsCacheService, IUdpEvents
		{
			public readonly List<string> Log = new List<string>();

			public event EventHandler DomainsToBypassChanged;

			public event ValueEventHandler<IUdpDataEventParameters> Receive;

			public IEnumerable<string> DomainsToBypass { get; set; } = new[] { "example.com" };

			public bool TryAddBypassRoutes(string domain, IEnumerable<IPAddress> addresses)
			{
				Log.Add(domain + " " + string.Join(",", addresses));
				return true;
			}

			public void InvalidateDomains(IEnumerable<string> newDomainsToBypass) => Log.Add("invalidate " + string.Join(",", newDomainsToBypass));

			public void CleanAllRoutes() => Log.Add("clean");

			public void ClearCache() => Log.Add("clear cache");

			public DnsResponse ParseResponse(ReadOnlySpan<byte> data)
			{
				if (data.Length == 0)
					throw new InvalidDataException();
				return new DnsResponse(new string[0], new[] { new DnsAnswer("www.example.com", IPAddress.Parse("192.0.2.1")), new DnsAnswer("WWW.example.com", IPAddress.Parse("192.0.2.2")) });
			}

			public void Reply(int port, byte[] data) => Receive?.Invoke(this, new ValueEventArgs<IUdpDataEventParameters>(new Datagram { RemoteEndPoint = new IPEndPoint(IPAddress.Loopback, port), Data = data }));

			public void Change(params string[] domains)
			{
				DomainsToBypass = domains;
				DomainsToBypassChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private sealed class Datagram : IUdpDataEventParameters
		{
			public IPEndPoint RemoteEndPoint { get; set; }

			public ReadOnlyMemory<byte> Data { get; set; }
		}

		[Fact]
		public void BypassProcesses_AreAllowedByName_AndRebuiltWhenTheListChanges()
		{
			var consumer = new FirewallTests.RecordingConsumer();
			var settings = new FirewallTests.Settings { Enabled = true, BypassProcesses = new[] { @"C:\a.exe", @"C:\b.exe" } };
			var adapters = new Adapters();
			var module = new BypassProcessesFirewallModule(settings, adapters, new FirewallTests.NetworkState(), adapters);
			FirewallTests.CreateFirewall(consumer, module).Initialize();

			Assert.Equal(new[] { @"C:\a.exe", @"C:\b.exe" }, consumer.Calls.Last().Select(r => r.ProcessName));
			Assert.All(consumer.Calls.Last(), r => Assert.Equal(FilteringFlags.Allow, r.Flags));
			// Sockets are rebound only while traffic is diverted.
			Assert.Empty(module.BindingRules);

			settings.BypassProcesses = new[] { @"C:\c.exe" };
			Assert.Equal("Bypass VPN - C:\\c.exe", consumer.Calls.Last().Single().Name);
		}

		[Fact]
		public void BypassDomains_LetDnsRepliesThroughWhileDiverted_AndRouteTheAnsweredAddresses()
		{
			var consumer = new FirewallTests.RecordingConsumer();
			var domains = new Domains();
			var network = new FirewallTests.NetworkState();
			var preventIPLeak = new FirewallTests.Settings();
			var adapters = new Adapters();
			FirewallTests.CreateFirewall(consumer, domains, new BypassDomainsFirewallModule(adapters, network, preventIPLeak, adapters, domains, domains, domains, domains)).Initialize();
			Assert.Equal("invalidate example.com", domains.Log.Single());

			network.Divert(true);
			var rule = consumer.Calls.Last().Single();
			Assert.Equal(FilteringFlags.Filter, rule.Flags);
			Assert.Equal(FilteringRuleDirection.In, rule.Direction);
			Assert.Equal(53, rule.RemotePort);

			// Replies from port 53 are grouped by domain (ignoring case); other traffic is not looked at.
			domains.Reply(53, new byte[] { 1 });
			domains.Reply(443, new byte[] { 1 });
			domains.Reply(53, new byte[0]);
			Assert.Equal("www.example.com 192.0.2.1,192.0.2.2", domains.Log.Last());

			domains.Change("example.org");
			Assert.Equal(new[] { "clear cache", "invalidate example.org" }, domains.Log.Skip(2));

			// With IP-leak protection on, replies pass only to the tunnel adapter's addresses; without the adapter, none.
			preventIPLeak.Enabled = true;
			network.Divert(false);
			Assert.Equal("clean", domains.Log.Last());
			Assert.Empty(consumer.Calls.Last());
			network.Divert(true);
			Assert.Empty(consumer.Calls.Last());
		}
	}
}
