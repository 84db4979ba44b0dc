using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Common.Tracking;
using Foundation.Networking;
using Foundation.Vpn;
using Foundation.Vpn.Commands.Internal;
using Foundation.Vpn.Common;
using Foundation.Vpn.Diagnostics;
using Foundation.Vpn.Internal;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Reporting;
using Foundation.Vpn.Reporting.Internal;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Reachability;
using Foundation.Vpn.Sdk;
using Xunit;

namespace Velbelor.Tests.Vpn
{
	/// <summary>
	/// The session manager's states and session events around a protocol's connect.
	/// </summary>
	public class VpnSessionManagerTests
	{
		private static readonly Reason Manual = new Reason("test", Reason.ReasonTrigger.Manual);

		[Fact]
		public async Task EndWhileConnectingCancelsTheConnectAndNoFailureIsTold()
		{
			var protocol = new WaitingProtocol();
			var (manager, events) = Create(protocol);
			var states = new List<VpnState>();
			manager.StateChanged += (s, e) => { lock (states) states.Add(e.Value); };
			var failures = 0;
			events.FailedToConnect += (s, e) => failures++;

			var connect = manager.BeginSession(protocol.Name, new VpnLocation("DE"), Manual);
			Assert.True(protocol.Connecting.Wait(TimeSpan.FromSeconds(10)));
			await manager.EndSession(Manual);

			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => connect);
			// The caller's wait ends with the cancel; the connect unwinds itself after it.
			for (var i = 0; i < 100 && manager.State != VpnState.Disconnected; i++)
				await Task.Delay(50);
			Assert.Equal(new[] { VpnState.Connecting, VpnState.Canceling, VpnState.Disconnected }, states.ToArray());
			Assert.Equal(0, failures);
			await manager.DisposeAsync();
		}

		[Fact]
		public async Task FailedConnectIsToldAndLeavesTheSessionDisconnected()
		{
			var (manager, events) = Create(new WaitingProtocol());
			FailedToConnectEventArgs failure = null;
			events.FailedToConnect += (s, e) => failure = e;

			// No protocol has this name.
			await Assert.ThrowsAsync<InvalidOperationException>(() => manager.BeginSession("none", new VpnLocation("DE"), Manual));

			Assert.NotNull(failure);
			Assert.Equal(VpnState.Disconnected, manager.State);
			// Ending a session that never started changes nothing.
			await manager.EndSession(Manual);
			Assert.Equal(VpnState.Disconnected, manager.State);
			await manager.DisposeAsync();
		}

		[Fact]
		public async Task ReconnectWhileConnectingBeginsTheSessionWithTheConnectsProtocol()
		{
			// The values the commands read, as VpnModule registers them.
			var catalog = new TestValueCatalog();
			catalog.Values[CommandCatalog.Vpn.Location] = Valuable.Create(VpnLocation.Default.Code);
			catalog.Values[CommandCatalog.Vpn.VpnProtocol] = Valuable.Create("hydra");
			catalog.Values[VpnConstants.VpnValueKeys.Success] = Valuable.Create(Bool.False);
			catalog.Values[KnownValues.KillSwitchEnabled] = Valuable.Create(Bool.False);
			var sessions = new ConnectingSessions();

			Assert.True(await new VpnConnectCommand(sessions, sessions, catalog).ConnectToAsync("waiting", "DE", Manual));
			Assert.True(await new VpnReconnectCommand(sessions, sessions, catalog).ReconnectAsync(Manual));
			Assert.Equal(new[] { "waiting", "waiting" }, sessions.Protocols);
		}

		[Fact]
		public void CountersThatStartAgainLowerAreTakenUp()
		{
			var statistics = new VpnSessionStatistics(Create(new WaitingProtocol()).Item2);
			var connection = new CountingConnection { Counters = new VpnConnectionCounters(100000, 50000) };
			typeof(VpnSessionStatistics).GetField("mVpnConnectionInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(statistics, connection);
			var poll = typeof(VpnSessionStatistics).GetMethod("CountersPollCallback", BindingFlags.NonPublic | BindingFlags.Instance);
			poll.Invoke(statistics, new object[] { null });

			// The engine counts from nothing again, as after its session restarted.
			connection.Counters = new VpnConnectionCounters(2000, 1000);
			poll.Invoke(statistics, new object[] { null });

			Assert.Equal(new VpnConnectionCounters(2000, 1000), statistics.Counters);
			statistics.Dispose();
		}

		private static (VpnSessionManager, TunnelStateManager) Create(IVpnProtocol protocol)
		{
			var catalog = new TestValueCatalog();
			catalog.Values[typeof(TunnelSession<>).GetKeyName("sessionTerminationReason")] = Valuable.Create<Reason>(null);
			var events = new TunnelStateManager(catalog);
			var interfaces = new NoNetworkInterfaces();
			var tracker = new MetaEventTracker(new Sink());
			var reports = new ReportFactory(new ConnectionEventsTracker(tracker, new NetworkAvailability(interfaces, new DefaultReachability())), new Online(), Array.Empty<IProtocolConnectionStartReport>());
			var manager = new VpnSessionManager(new[] { protocol }, new VpnConnectionConfigurator(), events, reports, new ConnectedVpnDetectionService(interfaces), new TestProductInstance(), tracker);
			return (manager, events);
		}

		/// <summary>
		/// A protocol whose connect waits until it is cancelled.
		/// </summary>
		private sealed class WaitingProtocol : IVpnProtocol
		{
			public readonly ManualResetEventSlim Connecting = new ManualResetEventSlim();

			public string Name => "waiting";
			public string ConnectionProtocolName => Name;
			public Task<bool> IsAvailable() => Task.FromResult(true);

			public Task<IVpnConnectionAttemptInfo> CreateConnectionAttemptAsync(Guid attemptID, VpnOptions options, Reason reason) =>
				Task.FromResult<IVpnConnectionAttemptInfo>(new Attempt { Options = options, Properties = new VpnConnectionProperties { ConnectionAttemptId = attemptID, Reason = reason } });

			public async Task<IVpnConnection> ConnectAsync(IVpnConnectionAttemptInfo connectionAttemptInfo, IVpnConnectionLogConsumer connectionLogConsumer, IVpnOperationDurationTracker durationMeter, CancellationToken cancellationToken)
			{
				Connecting.Set();
				await Task.Delay(Timeout.Infinite, cancellationToken);
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Sessions that stay connecting once begun.
		/// </summary>
		private sealed class ConnectingSessions : IVpnSessionManager, IVpnStateInfo
		{
			public readonly List<string> Protocols = new List<string>();

			public event ValueEventHandler<VpnState> StateChanged { add { } remove { } }
			public VpnState State { get; private set; } = VpnState.Disconnected;

			public Task BeginSession(string protocol, VpnLocation virtualLocation, Reason reason)
			{
				Protocols.Add(protocol);
				State = VpnState.Connecting;
				return Task.CompletedTask;
			}

			public Task RestartSession(VpnLocation virtualLocation, Reason reason) => throw new InvalidOperationException();
			public Task EndSession(Reason reason) => Task.CompletedTask;
		}

		private sealed class Attempt : IVpnConnectionAttemptInfo
		{
			public VpnOptions Options { get; set; }
			public string Protocol => "waiting";
			public VpnConnectionProperties Properties { get; set; }
			public DynamicBag Configuration { get; } = new DynamicBag();
			public bool UnifiedSd => true;
			public IReadOnlyCollection<NetworkAdapter> NetworkAdapters => Array.Empty<NetworkAdapter>();
		}

		private sealed class CountingConnection : IVpnConnectionInfo
		{
			public VpnConnectionCounters Counters;

			public VpnBackendMode BackendMode => default;
			public string ProtocolVersion => null;
			public string Protocol => "waiting";
			public Guid SessionId => default;
			public Guid AttemptId => default;
			public VpnLocation VirtualLocation => VpnLocation.Any;
			public NetworkInterfaceIndex PrimaryNetworkAdapterId => default;
			public NetworkInterfaceIndex VirtualNetworkAdapterId => default;
			public IPEndPoint ServerEndPoint => null;
			public IPAddress RemoteAddress => null;
			public bool EnableBypassDomains => false;
			public bool EnableRouteDomains => false;
			public NetworkCredential Credentials => null;
			public string ServerName => null;
			public VpnConnectionCounters GetStatistics() => Counters;
		}

		private sealed class Sink : IEventTracker
		{
			public void Track(string eventName, IReadOnlyDictionary<string, object> propertyBag) { }
		}
	}
}
