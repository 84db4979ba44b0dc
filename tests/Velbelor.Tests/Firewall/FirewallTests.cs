using System.Collections.Generic;
using System.Linq;
using System;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Composition;
using Foundation.Firewall;
using Foundation.Firewall.Events;
using Foundation.Firewall.Modules;
using Foundation.Firewall.Modules.BypassProcesses;
using Foundation.Firewall.Modules.KillSwitch;
using Foundation.Firewall.Modules.PreventIPLeak;
using Foundation.Firewall.Rules;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk;
using Xunit;
using FirewallEngine = Foundation.Firewall.Firewall;

namespace Velbelor.Tests.Firewall
{
	public class FirewallTests
	{
		internal sealed class RecordingConsumer : IFilteringRuleConsumer
		{
			public readonly List<FilteringRule[]> Calls = new List<FilteringRule[]>();
			public int Cleared;

			public void Consume(IEnumerable<FilteringRule> e) => Calls.Add(e.ToArray());

			public void Clear() => Cleared++;
		}

		internal sealed class Settings : IKillSwitchFirewallModulePropertiesInternal, IPreventIPLeakFirewallModulePropertiesInternal, IBypassProcessesFirewallModulePropertiesInternal
		{
			private bool mEnabled;

			private IReadOnlyCollection<string> mBypassProcesses = new string[0];

			public event ValueEventHandler<bool> EnabledChanged;

			public event ValueEventHandler<IReadOnlyCollection<string>> BypassProcessesChanged;

			public bool Enabled
			{
				get => mEnabled;
				set { mEnabled = value; EnabledChanged?.Invoke(this, new ValueEventArgs<bool>(value)); }
			}

			public IReadOnlyCollection<string> BypassProcesses
			{
				get => mBypassProcesses;
				set { mBypassProcesses = value; BypassProcessesChanged?.Invoke(this, new ValueEventArgs<IReadOnlyCollection<string>>(value)); }
			}
		}

		private sealed class NoTracking : global::Foundation.Common.Tracking.IEventTracker
		{
			public void Track(string eventName, IReadOnlyDictionary<string, object> propertyBag) { }
		}

		private sealed class Adapters : INetworkAdapterInfoService
		{
			public event EventHandler InfoChanged { add { } remove { } }
			public global::Foundation.Common.Networking.NetworkInterfaceIndex PrimaryAdapterInterfaceIndex => default;
			public global::Foundation.Common.Networking.NetworkInterfaceIndex TunnelAdapterInterfaceIndex => default;
		}

		internal sealed class NetworkState : INetworkStateAwareness
		{
			public event ValueEventHandler<bool> IsTrafficDivertedChanged;

			public bool IsTrafficDiverted { get; private set; }

			public void Divert(bool value)
			{
				IsTrafficDiverted = value;
				IsTrafficDivertedChanged?.Invoke(this, new ValueEventArgs<bool>(value));
			}
		}

		private sealed class NamedModule : FirewallModuleBase
		{
			private readonly FirewallModulePriority mPriority;
			private readonly string mName;

			public NamedModule(FirewallModulePriority priority, string name)
			{
				mPriority = priority;
				mName = name;
			}

			public override FirewallModulePriority Priority => mPriority;

			public void SetRule(string name)
			{
				FilteringRules = new[] { Context.CreateFilteringRule(name).WithFilteringFlags(FilteringFlags.Block).Build() };
				Context.UpdateRules();
			}

			protected override void OnInitialize() => SetRule(mName);

			protected override void OnCleanup()
			{
			}
		}

		internal static FirewallEngine CreateFirewall(RecordingConsumer consumer, params IFirewallModule[] modules) => CreateFirewall(consumer, new UdpEventsMediator(), modules);

		internal static FirewallEngine CreateFirewall(RecordingConsumer consumer, IUdpEvents udpEvents, params IFirewallModule[] modules)
		{
			var factory = new DefaultRuleBuilderFactory();
			var context = new DefaultFirewallModuleContext(factory, factory, udpEvents);
			var settings = new Settings();
			return new FirewallEngine(modules, context, new[] { consumer }, new IBindingRuleConsumer[0], settings, settings, settings);
		}

		[Fact]
		public void Engine_HandsAllModulesRulesOverByPriority_AndClearsOnDispose()
		{
			var consumer = new RecordingConsumer();
			var feature = new NamedModule(FirewallModulePriority.Feature, "feature");
			var firewall = CreateFirewall(consumer, new NamedModule(FirewallModulePriority.Default, "default"), feature, new NamedModule(FirewallModulePriority.Highest, "hydra"));

			firewall.Initialize();
			// The rules modules set while initializing go out once, the highest priority first.
			Assert.Equal(new[] { "hydra", "feature", "default" }, consumer.Calls.Single().Select(r => r.Name));
			Assert.True(firewall.IsEnabled);

			feature.SetRule("feature again");
			Assert.Equal(new[] { "hydra", "feature again", "default" }, consumer.Calls.Last().Select(r => r.Name));

			firewall.Dispose();
			feature.SetRule("after dispose");
			Assert.Equal(2, consumer.Calls.Count);
			Assert.Equal(1, consumer.Cleared);
			Assert.False(firewall.IsEnabled);
		}

		[Fact]
		public void ComposedFirewall_StartsWithTheRegistry_AndHandsTheRulesOfItsSettingsToTheFilteringPlatform()
		{
			var network = new NetworkState();
			// HttpChannel (of the location discovery) asks urlmon.dll (Windows) for the system's user agent.
			typeof(global::Foundation.Common.Web.HttpHeaderUtility).GetField("s_systemUserAgent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "Velbelor.Tests");
			var registry = new ServiceRegistryBuilder(new TestProductInstance()).Initialize().RegisterBasicServices().RegisterRootDataContainer(new global::Foundation.Common.Data.Persistence.MemoryDataContainer())
				.AddToRegistry(new FirewallModule())
				.AddToRegistry(new global::Foundation.Vpn.VpnModule())
				.AddToRegistry(ServiceModule.Create(r => r.RegisterInstance<INetworkStateAwareness>(network)))
				// The VPN's session manager (started with the automatic connect) tracks its meta events.
				.AddToRegistry(ServiceModule.Create(r => r.RegisterInstance<global::Foundation.Common.Tracking.IMetaEventTracker>(new global::Foundation.Common.Tracking.MetaEventTracker(new NoTracking()))))
				// ... and its location discovery asks the user's status.
				.RegisterValueProvider("SubscriptionStatus", Valuable.Create(global::Foundation.Common.Rpc.Subscription.SubscriptionStatus.Undefined))
				.AddToRegistry(ServiceModule.Create(r => new global::Foundation.Premium.PremiumModule((IValueProviderRegistrar)r).Register(r)))
				// The adapters' indices are asked of Windows (iphlpapi).
				.AddToRegistry(ServiceModule.Create(r => r.RegisterInstance<INetworkAdapterInfoService>(new Adapters())))
				.Build();
			var firewall = registry.GetInstance<global::Foundation.Vpn.Firewall.IFirewall>();
			Assert.True(firewall.IsEnabled);

			// IP-leak protection has rules once traffic is diverted; they go to the filtering
			// platform, whose library (fwpuclnt.dll) only Windows has.
			firewall.PreventIpLeak = true;
			var e = Assert.Throws<DllNotFoundException>(() => network.Divert(true));
			Assert.Contains("fwpuclnt", e.Message);
		}

		[Fact]
		public void PreventIPLeak_BlocksDnsAndAllowsPrivateNetworks_OnlyWhileDivertedAndEnabled()
		{
			var consumer = new RecordingConsumer();
			var settings = new Settings { Enabled = true };
			var network = new NetworkState();
			CreateFirewall(consumer, new PreventIPLeakFirewallModule(settings, network)).Initialize();
			Assert.Empty(consumer.Calls.Last());

			network.Divert(true);
			var rules = consumer.Calls.Last();
			Assert.Equal(FilteringFlags.Block, rules[0].Flags);
			Assert.Equal(System.Net.Sockets.ProtocolType.Udp, rules[0].Protocol);
			Assert.Equal(53, rules[0].RemotePort);
			Assert.Equal(global::Foundation.Common.Networking.ReservedNetworks.PrivateNetworks, rules.Skip(1).Select(r => r.RemoteIPNetworkPrefix));
			Assert.All(rules.Skip(1), r => Assert.Equal(FilteringFlags.Allow, r.Flags));

			settings.Enabled = false;
			Assert.Empty(consumer.Calls.Last());
		}
	}
}
