using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Common.Web;
using Foundation.ExtProc.Hydra;
using Foundation.ServiceDiscovery;
using Foundation.Sdk;
using Foundation.UnifiedApi;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Foundation.Vpn.Hydra;
using Foundation.Vpn.Identity;
using Foundation.Vpn.Internal;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk;
using Velbelor.Stubs.Backend;
using Xunit;

namespace Velbelor.Tests.Vpn
{
	/// <summary>
	/// The hydra protocol connects and disconnects through the engine client against the engine
	/// stand-in (hydra.exe next to the tests), with the server of the location from the backend
	/// stand-in's service discovery.
	/// </summary>
	public sealed class HydraConnectTests : IDisposable
	{
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

		private readonly BackendServer mServer;
		private readonly UnifiedApiClient mClient;
		private readonly Launcher mLauncher = new Launcher();
		private readonly HydraProtocol mProtocol;

		public HydraConnectTests()
		{
			mServer = TestBackend.Start();
			mClient = new UnifiedApiClient(ValueProvider.Create(mServer.BaseAddress), new ClientMetadata { DeviceHash = ValueProvider.Create("device-hash") });

			mProtocol = CreateProtocol(mClient, mServer.BaseAddress);
		}

		private HydraProtocol CreateProtocol(UnifiedApiClient client, Uri discoveryAddress)
		{
			var product = new Product();
			var catalog = new NoNetworkInterfaces();
			return new HydraProtocol(
				new HydraConfigurationFactory(new SdManager(client, discoveryAddress, new List<Uri>())),
				new AuthorizationStringBuilderFactory(product, catalog, new PrimaryNetworkInformation(catalog)),
				mLauncher,
				new VpnPlatformOptionsProvider(),
				new FirewallRules(),
				new SocketFactoryRegistry());
		}

		public void Dispose()
		{
			mClient.Dispose();
			mServer.Dispose();
		}

		[Fact]
		public async Task ConnectTellsTheEngineSessionAndTrafficAndDisconnectStopsTheEngine()
		{
			var connection = await Connect("DE");
			var broken = 0;
			connection.Broken += (s, e) => broken++;

			Assert.Equal("hydra", connection.Info.Protocol);
			Assert.Equal("DE", connection.Info.VirtualLocation.Code);
			Assert.Equal("localhost", connection.Info.ServerName);
			Assert.NotEqual(Guid.Empty, connection.Info.SessionId);
			await Task.Delay(200);
			var counters = connection.Info.GetStatistics();
			Assert.True(counters.ReceivedBytes > 0 && counters.TransmittedBytes > 0);

			await connection.DisconnectAsync(new Reason("test", Reason.ReasonTrigger.Unknown));
			Assert.True(mLauncher.Process.WaitForExit((int)Timeout.TotalMilliseconds));
			// The counters the engine told last stand once it has stopped, and a requested stop is
			// no break.
			Assert.True(connection.Info.GetStatistics().TotalBytes >= counters.TotalBytes);
			await connection.DisposeAsync();
			Assert.Equal(0, broken);
		}

		[Fact]
		public async Task EngineExitNotAskedForBreaksTheConnectionOnce()
		{
			var connection = await Connect("DE");
			var broken = new List<ConnectionBrokenEventArgs>();
			connection.Broken += (s, e) => broken.Add(e);

			mLauncher.Process.Kill();
			await WaitUntil(() => broken.Count > 0);
			await connection.DisconnectAsync(new Reason("test", Reason.ReasonTrigger.Unknown));
			await connection.DisposeAsync();

			var e1 = Assert.Single(broken);
			Assert.False(e1.IsInternalError);
		}

		[Fact]
		public async Task LocationWithoutServerIsRefusedBeforeTheEngineStarts()
		{
			// Nothing answers the discovery of the location: no server is known for it.
			var nowhere = new Uri("http://127.0.0.1:1/");
			using (var client = new UnifiedApiClient(ValueProvider.Create(nowhere), new ClientMetadata { DeviceHash = ValueProvider.Create("device-hash") }))
			{
				var protocol = CreateProtocol(client, nowhere);
				var attempt = await protocol.CreateConnectionAttemptAsync(Guid.NewGuid(), VpnOptions.Builder(new VpnLocation("DE")).Build(), new Reason("test", Reason.ReasonTrigger.Unknown));

				await Assert.ThrowsAsync<VpnConfigurationException>(() => protocol.ConnectAsync(attempt, new VpnConnectionLog(), null, CancellationToken.None));
				Assert.Null(mLauncher.Process);
			}
		}

		private async Task<IVpnConnection> Connect(string location)
		{
			var attempt = await mProtocol.CreateConnectionAttemptAsync(Guid.NewGuid(), VpnOptions.Builder(new VpnLocation(location)).Build(), new Reason("test", Reason.ReasonTrigger.Unknown));
			using (var cancel = new CancellationTokenSource(Timeout))
				return await mProtocol.ConnectAsync(attempt, new VpnConnectionLog(), null, cancel.Token);
		}

		private static async Task WaitUntil(Func<bool> condition)
		{
			var watch = Stopwatch.StartNew();
			while (!condition() && watch.Elapsed < Timeout)
				await Task.Delay(20);
		}

		/// <summary>
		/// Starts the engine stand-in next to the tests and keeps its process.
		/// </summary>
		internal sealed class Launcher : HydraLauncherBase
		{
			public Process Process;

			public override Task<MelraDorConnectParameters> Launch()
			{
				string eventName = CreateRandomEventName();
				string executable = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hydra.exe");
				var startInfo = new ProcessStartInfo(executable, string.Join(" ", BuildDefaultArgumentsList(eventName)))
				{
					UseShellExecute = false,
					CreateNoWindow = true,
				};
				Process = Process.Start(startInfo);
				return Task.FromResult(new MelraDorConnectParameters(eventName, new EventWaitHandle(false, EventResetMode.ManualReset, eventName), Process, executable, Process.Handle));
			}

			public override string GetIsolatedStoragePath() => Path.GetTempPath();
		}

		private sealed class FirewallRules : IHydraConsumeFirewallRules
		{
			public void PermitSocket(SocketInfo socketInfo) { }
			public void ForbidSocket(SocketInfo socketInfo) { }
			public IDisposable PermitNetworkAdapter(NetworkInterfaceIndex networkAdapterIndex) => Disposable.Create(() => { });
			public IDisposable PermitProcess(string path) => Disposable.Create(() => { });
		}

		private sealed class Product : IProductInstance, IStaticProductInfo
		{
			public string FullImageName => "test.exe";
			public string DisplayName => "Test";
			public string PrimaryCanonicalName => "Test";
			public ICollection<string> AlternativeCanonicalNames => new[] { "Test" };
			public string Brand => "Test";
			public Version Version => new Version(1, 0, 0);
			public int Release => 1;
			public string PackageId => "test";
			public IValueProvider<string> Channel => ValueProvider.Create("1");
			public IValueProvider<string> ServiceDiscoveryChannel => ValueProvider.Create(string.Empty);
			public IValueProvider<string> Tag => ValueProvider.Create(string.Empty);
			public IValueProvider<string> DeviceHash => ValueProvider.Create("device-hash");
			public string TrackingAppName => "Test";
			public string PartnerApiCarrierID => string.Empty;
		}
	}
}
