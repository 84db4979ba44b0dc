using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Interop;
using Foundation.Common.Networking;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Common;
using NLog;

namespace Foundation.Vpn.Hydra
{
	/// <summary>
	/// A tunnel the engine has connected. An engine error, a drop to Disconnected or the engine's
	/// exit that DisconnectAsync did not ask for is raised as Broken, once.
	/// </summary>
	internal sealed class HydraConnection : IVpnConnection
	{
		private const int HttpsPort = 443;

		private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

		private readonly MelraDor mHost;
		private readonly HydraFinalConnectionLogCollector mLogCollector;
		private readonly Action mReleaseRules;
		private readonly ConnectionInfo mInfo;
		private int mEnded;
		private int mDisposed;

		public HydraConnection(MelraDor host, NetworkDeviceInfo deviceInfo, IVpnConnectionAttemptInfo attemptInfo, IVpnConnectionLogConsumer connectionLogConsumer, Action releaseRules)
		{
			mHost = Check.NotNull(host, nameof(host));
			Check.NotNull(deviceInfo, nameof(deviceInfo));
			Check.NotNull(attemptInfo, nameof(attemptInfo));
			mReleaseRules = Check.NotNull(releaseRules, nameof(releaseRules));

			mInfo = new ConnectionInfo(host, deviceInfo, attemptInfo);
			mLogCollector = new HydraFinalConnectionLogCollector(host, connectionLogConsumer);

			host.ErrorOccurred += OnErrorOccurred;
			host.StateChanged += OnStateChanged;
			host.ExitNotification.ContinueWith(_ => OnBroken(false, "The engine has exited."), TaskScheduler.Default);
		}

		public IVpnConnectionInfo Info => mInfo;

		public event EventHandler<ConnectionBrokenEventArgs> Broken;

		public async Task DisconnectAsync(Reason reason)
		{
			Check.NotNull(reason, nameof(reason));

			if (System.Threading.Interlocked.Exchange(ref mEnded, 1) != 0)
				return;

			mInfo.SaveCounters();
			await mHost.Stop().ConfigureAwait(false);
		}

		public async ValueTask DisposeAsync()
		{
			if (System.Threading.Interlocked.Exchange(ref mDisposed, 1) != 0)
				return;

			System.Threading.Interlocked.Exchange(ref mEnded, 1);
			mHost.ErrorOccurred -= OnErrorOccurred;
			mHost.StateChanged -= OnStateChanged;
			await mLogCollector.DisposeAsync().ConfigureAwait(false);
			await mHost.Stop(0).ConfigureAwait(false);
			mReleaseRules();
			mHost.Dispose();
		}

		public void Dispose()
		{
			DisposeAsync().AsTask().GetAwaiter().GetResult();
		}

		private void OnErrorOccurred(object sender, ValueEventArgs<OperationalError> e)
		{
			OnBroken(true, ((int)e.Value).ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		private void OnStateChanged(object sender, ValueEventArgs<OperationalState> e)
		{
			if (e.Value == OperationalState.Disconnected)
				OnBroken(false, "The engine has disconnected.");
		}

		private void OnBroken(bool isInternalError, string message)
		{
			if (System.Threading.Interlocked.Exchange(ref mEnded, 1) != 0)
				return;

			_log.Warn("Connection broken: {0}", message);
			mInfo.SaveCounters();
			Broken?.Invoke(this, new ConnectionBrokenEventArgs(isInternalError, message));
		}

		/// <summary>
		/// What the engine told at connect time; the counters are asked while the engine runs, and
		/// the last ones are kept once it stops.
		/// </summary>
		private sealed class ConnectionInfo : IVpnConnectionInfo
		{
			private readonly MelraDor mHost;
			private readonly VpnOptions mOptions;
			private readonly VpnConnectionProperties mProperties;
			private VpnConnectionCounters mCounters = VpnConnectionCounters.Zero;

			public ConnectionInfo(MelraDor host, NetworkDeviceInfo deviceInfo, IVpnConnectionAttemptInfo attemptInfo)
			{
				mHost = host;
				mOptions = attemptInfo.Options;
				mProperties = attemptInfo.Properties;
				Protocol = attemptInfo.Protocol;
				ProtocolVersion = host.QueryVersionInfo().ToString();
				SessionId = host.QuerySessionId();
				VirtualNetworkAdapterId = new NetworkInterfaceIndex(deviceInfo.VirtualAdapterIndex ?? 0);

				ConnectionHostInfo server = host.QueryConnectionInfo().Connected.FirstOrDefault();
				ServerName = server?.HostName;
				RemoteAddress = server?.Addresses.Select(a => a.Address).FirstOrDefault();
				if (RemoteAddress != null)
					ServerEndPoint = new IPEndPoint(RemoteAddress, HttpsPort);
			}

			public VpnBackendMode BackendMode => mProperties.BackendMode;
			public string ProtocolVersion { get; }
			public string Protocol { get; }
			public Guid SessionId { get; }
			public Guid AttemptId => mProperties.ConnectionAttemptId;
			public VpnLocation VirtualLocation => mOptions.VirtualLocation;
			public NetworkInterfaceIndex PrimaryNetworkAdapterId => NetworkInterfaceIndex.Unknown;
			public NetworkInterfaceIndex VirtualNetworkAdapterId { get; }
			public IPEndPoint ServerEndPoint { get; }
			public IPAddress RemoteAddress { get; }
			public bool EnableBypassDomains => mOptions.EnableBypassDomains;
			public bool EnableRouteDomains => mOptions.EnableRouteDomains;
			public NetworkCredential Credentials => null;
			public string ServerName { get; }

			public VpnConnectionCounters GetStatistics()
			{
				try
				{
					TrafficCounters counters = mHost.QueryTrafficCounters();
					mCounters = new VpnConnectionCounters(counters.Rx, counters.Tx);
				}
				catch (ExtProcException)
				{
					// The engine has stopped: the counters it last told stand.
				}
				return mCounters;
			}

			public void SaveCounters() => GetStatistics();
		}
	}
}
