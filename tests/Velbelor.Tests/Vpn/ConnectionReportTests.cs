using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Common.Tracking;
using Foundation.Networking;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Foundation.Vpn.Reporting;
using Foundation.Vpn.Reporting.Internal;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Reachability;
using Xunit;

namespace Velbelor.Tests.Vpn
{
	public class ConnectionReportTests
	{
		private sealed class Sink : IEventTracker
		{
			public readonly List<(string Name, IReadOnlyDictionary<string, object> Bag)> Events = new List<(string, IReadOnlyDictionary<string, object>)>();

			public void Track(string eventName, IReadOnlyDictionary<string, object> propertyBag)
			{
				lock (Events)
				{
					Events.Add((eventName, propertyBag));
				}
			}

			public IReadOnlyDictionary<string, object> WaitFor(string name)
			{
				for (int i = 0; i < 100; i++)
				{
					lock (Events)
					{
						var found = Events.FirstOrDefault(e => e.Name == name);
						if (found.Bag != null)
						{
							return found.Bag;
						}
					}

					Thread.Sleep(50);
				}

				return null;
			}
		}

		private sealed class Attempt : IVpnConnectionAttemptInfo
		{
			public VpnOptions Options { get; set; }
			public string Protocol => "hydra";
			public VpnConnectionProperties Properties { get; set; }
			public DynamicBag Configuration { get; } = new DynamicBag();
			public bool UnifiedSd => true;
			public IReadOnlyCollection<NetworkAdapter> NetworkAdapters => Array.Empty<NetworkAdapter>();
		}

		private sealed class Established : IVpnConnectionInfo
		{
			public VpnBackendMode BackendMode => VpnBackendMode.Consumer;
			public string ProtocolVersion => "8.1.2";
			public string Protocol => "hydra";
			public Guid SessionId { get; set; }
			public Guid AttemptId { get; set; }
			public VpnLocation VirtualLocation => VpnLocation.Any;
			public NetworkInterfaceIndex PrimaryNetworkAdapterId => default;
			public NetworkInterfaceIndex VirtualNetworkAdapterId => default;
			public IPEndPoint ServerEndPoint => new IPEndPoint(IPAddress.Parse("10.1.2.3"), 443);
			public IPAddress RemoteAddress => IPAddress.Parse("10.1.2.3");
			public bool EnableBypassDomains => false;
			public bool EnableRouteDomains => false;
			public NetworkCredential Credentials => null;
			public string ServerName => "de-fra-1";
			public VpnConnectionCounters GetStatistics() => VpnConnectionCounters.Zero;
		}

		[Fact]
		public void EstablishedAndEndedConnectionIsReportedWithItsProperties()
		{
			var sink = new Sink();
			var tracker = new ConnectionEventsTracker(new MetaEventTracker(sink), new NetworkAvailability(new NoNetworkInterfaces(), new DefaultReachability()));
			var factory = new ReportFactory(tracker, new Online(), Array.Empty<IProtocolConnectionStartReport>());
			var attemptId = Guid.NewGuid();
			var sessionId = Guid.NewGuid();
			var options = new VpnOptions { VirtualLocation = VpnLocation.Any, KillSwitch = true };
			var properties = new VpnConnectionProperties { ConnectionAttemptId = attemptId, ConnectionAttemptTime = DateTimeOffset.UtcNow, BackendMode = VpnBackendMode.Consumer };

			var endReport = factory.StartReport()
				.BeginConnectionStartReport(VpnConnectionReason.UI)
				.ForProtocol("Hydra")
				.WithOptions(options)
				.ForConnection(new Attempt { Options = options, Properties = properties })
				.Established(new Established { SessionId = sessionId, AttemptId = attemptId });
			endReport.WithReason(VpnConnectionReason.UI).Ended(new VpnConnectionCounters(2048, 1024));

			var start = sink.WaitFor("connection_start");
			var end = sink.WaitFor("connection_end");
			Assert.NotNull(start);
			Assert.Equal("hydra", start["protocol"]);
			Assert.Equal("10.1.2.3", start["server_ip"]);
			Assert.Equal(443, start["server_port"]);
			Assert.Equal("UI", start["reason"]);
			Assert.Equal(attemptId.ToString("D"), start["caid"]);
			Assert.Equal(sessionId.ToString("N"), start["session_id"]);
			Assert.Equal("8.1.2", start["hydra_version"]);
			Assert.Equal("consumer", start["mode"]);
			Assert.Equal(true, ((IReadOnlyDictionary<string, object>)start["client_connection_config"])["kill_switch"]);
			Assert.NotNull(end);
			Assert.Equal(attemptId.ToString("D"), end["caid"]);
			var traffic = (IReadOnlyDictionary<string, object>)end["traffic"];
			Assert.Equal(2048L, traffic["bytes_in"]);
			Assert.Equal(1024L, traffic["bytes_out"]);
		}

		[Fact]
		public void StartAndEndOfOneAttemptCarryTheSameAttemptTime()
		{
			var sink = new Sink();
			var tracker = new ConnectionEventsTracker(new MetaEventTracker(sink), new NetworkAvailability(new NoNetworkInterfaces(), new DefaultReachability()));
			var factory = new ReportFactory(tracker, new Online(), Array.Empty<IProtocolConnectionStartReport>());
			var attemptTime = DateTimeOffset.UtcNow.AddMinutes(-1);
			var options = new VpnOptions { VirtualLocation = VpnLocation.Any };
			var properties = new VpnConnectionProperties { ConnectionAttemptId = Guid.NewGuid(), ConnectionAttemptTime = attemptTime, BackendMode = VpnBackendMode.Consumer };

			factory.StartReport()
				.BeginConnectionStartReport(VpnConnectionReason.UI)
				.ForProtocol("Hydra")
				.WithOptions(options)
				.ForConnection(new Attempt { Options = options, Properties = properties })
				.Established(new Established { SessionId = Guid.NewGuid() })
				.WithReason(VpnConnectionReason.UI).Ended(VpnConnectionCounters.Zero);

			var start = sink.WaitFor("connection_start");
			var end = sink.WaitFor("connection_end");
			Assert.Equal(attemptTime.ToUnixTimeMilliseconds(), start["catime"]);
			Assert.Equal(attemptTime.ToUnixTimeMilliseconds(), end["catime"]);
		}
	}
}
