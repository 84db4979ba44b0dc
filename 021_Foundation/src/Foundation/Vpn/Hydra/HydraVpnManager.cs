/*
 * Runs a VPN tunnel through an external MelraDor process whose executable path comes from a
 * provider. StartVpn picks a location, refreshes the Sd profile through SdManager, builds a Hydra
 * configuration, then connects, configures, subscribes to and starts a MelraDor instance. That
 * instance's state and error events are mapped onto State and the public events on thread-pool
 * tasks. Connected arms a one-second statistics poll and a delayed connection-info query. StopVpn
 * reads final counters, detaches the handlers and stops the process. State, CurrentVirtualLocation
 * and Statistics raise their events only when the value actually changes.
 */
#pragma warning disable 612
#pragma warning disable 1591
namespace Foundation.Vpn.Hydra {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using System.Threading.Tasks;

	using Foundation.Common;
	using Foundation.Common.Data;
	using Foundation.Common.Interop;
	using Foundation.ExtProc.Hydra;
	using Foundation.ServiceDiscovery;
	using Foundation.Vpn.Common;
	using Foundation.Vpn.Hydra.Configuration;

	using NLog;

	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class HydraVpnManager : IVpnManager {
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// The three providers are read through Value at each use, not cached, so every read may
		/// block or throw.
		/// </summary>
		private readonly IValueProvider<string> _hydraPathProvider;
		private readonly IValueProvider<string> _deviceHashProvider;
		private readonly IValueProvider<string> _versionProvider;

		/// <summary>
		/// Exposed through VpnStatus; StartVpn returns separate new instances rather than this one.
		/// </summary>
		private readonly HydraVpnStatus _vpnStatus = new HydraVpnStatus();

		/// <summary>
		/// Set by StartVpn and read by the statistics timer, StopVpn and the connection-info
		/// callbacks.
		/// </summary>
		private MelraDor _melraDor;

		private IVirtualLocation _currentVirtualLocation;

		private VpnState _vpnState;

		private VpnStatistics _vpnStatistics;

		/// <summary>
		/// Holds the most recent one-shot timer made by StartTimer; DisposeTimer releases it.
		/// </summary>
		private Timer _connectionTimer;

		private Timer _statisticsTimer;

		private readonly SdManager _sdManager;

		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Sd")]
		public SdManager SdManager => _sdManager;

		public VpnState State {
			get => _vpnState;
			// Assigning the current value is a no-op, so repeated Disconnected assignments from
			// several tasks raise StateChanged once.
			set {
				if(_vpnState == value) {
					return;
				}

				_vpnState = value;

				OnStateChanged(_vpnState);
			}
		}

		public IVpnStatus VpnStatus => _vpnStatus;

		/// <summary>
		/// Holds one default location until SdManager_SdChanged replaces it with an array built
		/// from the discovery profile.
		/// </summary>
		public IReadOnlyCollection<IVirtualLocation> AvailableVirtualLocations { get; private set; } = new List<IVirtualLocation> {
			new HydraVirtualLocation(HydraVirtualLocation.S.CountrycodeBr450)
		};

		public IVirtualLocation CurrentVirtualLocation {
			get => _currentVirtualLocation;
			set {
				if(Equals(_currentVirtualLocation, value)) {
					return;
				}

				_currentVirtualLocation = value;

				OnCurrentVirtualLocationChanged(_currentVirtualLocation);
			}
		}

		public VpnStatistics Statistics {
			get => _vpnStatistics;
			set {
				// Equal only on matching byte counts. For example, 100/50 followed by 100/50
				// raises nothing, while 100/51 raises StatisticsChanged; a null on either side
				// always assigns and raises.
				if(_vpnStatistics != null && value != null && _vpnStatistics.BytesReceived == value.BytesReceived && _vpnStatistics.BytesSent == value.BytesSent) {
					return;
				}

				_vpnStatistics = value;

				OnStatisticsChanged(_vpnStatistics);
			}
		}

		/// <param name="hydraPathProvider">May block until the value can be retrieved. May throw.</param>
		/// <param name="deviceHashProvider">May block until the value can be retrieved. May throw.</param>
		/// <param name="versionProvider">May block until the value can be retrieved. May throw.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HydraVpnManager(IValueProvider<string> hydraPathProvider, IValueProvider<string> deviceHashProvider, IValueProvider<string> versionProvider, SdManager sdManager) {
			_hydraPathProvider = Guard.VerifyArgumentNotNull(hydraPathProvider, nameof(hydraPathProvider));
			_deviceHashProvider = Guard.VerifyArgumentNotNull(deviceHashProvider, nameof(deviceHashProvider));
			_versionProvider = Guard.VerifyArgumentNotNull(versionProvider, nameof(versionProvider));
			_sdManager = sdManager ?? throw new ArgumentNullException(nameof(sdManager));

			// Reads the path provider in the constructor, so construction can block. A missing
			// file throws before SdChanged is subscribed.
			if(!File.Exists(_hydraPathProvider.Value)) {
				throw new FileNotFoundException("Could not find file", hydraPathProvider.Value);
			}

			sdManager.SdChanged += SdManager_SdChanged;

			// Created disabled (due and period -1) and armed only once the tunnel reports
			// Connected. The callback reads _melraDor when it fires, so it follows whichever
			// instance is current. Query failures of the two caught types are logged and leave
			// Statistics unchanged.
			_statisticsTimer = new Timer(o => {
				try {
					var trafficCounters = _melraDor.QueryTrafficCounters();
					Statistics = new VpnStatistics(trafficCounters.Rx, trafficCounters.Tx);
				} catch(ExtProcException e) {
					Logger.Error(e, "Could not query traffic counters");
				} catch(InvalidCastException e) {
					Logger.Error(e, "Could not query traffic counters");
				}
			}, null, -1, -1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetTempDir() {
			return Path.GetTempPath();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SdManager_SdChanged(object o, ValueEventArgs<DiscoveryProfile> x) {
			var sd = x.Value;
			// Each country in the profile becomes one HydraVirtualLocation; CurrentVirtualLocation
			// is left unchanged.
			AvailableVirtualLocations = sd.Countries
				.Select(country => new HydraVirtualLocation(country))
				.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AssignMelraDor(MelraDor o) {
			o.StateChanged += MelraDor_StateChanged;
			o.ErrorOccurred += MelraDor_ErrorOccurred;
			// Either completion sets Disconnected; the State setter suppresses the second
			// assignment. UnassignMelraDor does not cancel these tasks, so they still run after
			// StopVpn or an error.
			Task.Run(async () => {
				await o.ExitNotification;
				State = VpnState.Disconnected;
			});
			Task.Run(async () => {
				await o.ProcessFinished;
				State = VpnState.Disconnected;
			});
		}

		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "melrador")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		// ReSharper disable once SuggestBaseTypeForParameter
		private void MelraDor_ErrorOccurred(object o, ValueEventArgs<OperationalError> x) {
			// Runs off the raising thread. The statistics timer is stopped and the process is
			// detached and stopped before Error is raised, so Error subscribers see a stopped
			// tunnel.
			Task.Run(async () => {
				StopStatisticsCollectionTimer();
				await DisposeMelraDor((MelraDor)o);
				var operationalError = x.Value;
				OnError(operationalError);
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task DisposeMelraDor(MelraDor o) {
			UnassignMelraDor(o);
			await o.Stop();
		}

		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "melrador")]
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void MelraDor_StateChanged(object o, ValueEventArgs<OperationalState> x) {
			// Disconnected and Disconnecting both map to VpnState.Disconnected and stop polling.
			// An unknown value throws inside this task, not to the code that raised the event.
			Task.Run(new Action(() => {
				switch(x.Value) {
				case OperationalState.Disconnected: {
					StopStatisticsCollectionTimer();
					State = VpnState.Disconnected;

					break;
				}
				case OperationalState.Connecting:
					State = VpnState.Connecting;

					break;
				case OperationalState.Connected:
					State = VpnState.Connected;
					// One second after Connected, TryConnect(false) queries connection info and
					// schedules a second query 30 seconds later. If both queries succeed,
					// ConnectionEstablished is raised twice per connection.
					StartTimer(1, melrador => TryConnect((MelraDor)melrador, false), o);

					StartStatisticsCollectionTimer();

					break;
				case OperationalState.Disconnecting: {
					StopStatisticsCollectionTimer();
					State = VpnState.Disconnected;

					break;
				}
				default:
					throw new ArgumentOutOfRangeException(nameof(State));
				}
			}));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UnassignMelraDor(MelraDor o) {
			o.StateChanged -= MelraDor_StateChanged;
			o.ErrorOccurred -= MelraDor_ErrorOccurred;
		}

		/// <returns>Returns null for failure</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<IVpnStatus> StartVpn(IVirtualLocation location) {
			Logger.Trace("Starting VpnManager..");

			// Falls back from the argument to CurrentVirtualLocation, then to the default
			// location. The cast runs outside the try, so a non-Hydra location throws to the
			// caller.
			var hydraVirtualLocation = (HydraVirtualLocation)(location ?? CurrentVirtualLocation ?? new HydraVirtualLocation(HydraVirtualLocation.S.CountrycodeBr450));

			// The Sd refresh and the Version parsing below also run outside the try, so their
			// exceptions reach the caller rather than ConnectionFailed.
			var sd = await SdManager.Update(hydraVirtualLocation.Code);

			if(!sd.HydraSDByCountry.TryGetValue(hydraVirtualLocation.Code, out var countrySd)) {
				Logger.Error("No SD found for location {0}", hydraVirtualLocation.Code);
				// A missing country entry returns a non-null status and raises no event, unlike
				// the catch paths, which return null.
				return new HydraVpnStatus();
			}

			var authStringBuilder = new AuthorizationStringBuilder(_deviceHashProvider.Value, new Version(_versionProvider.Value));
			// Sets a requested country only for a non-blank code; otherwise the builder is used
			// without one.
			if(!string.IsNullOrWhiteSpace(hydraVirtualLocation.Code)) {
				authStringBuilder.RequestedCountry(hydraVirtualLocation.Code);
			}
			var parameters = new HydraConfigurationParameters();
			parameters.AddCountrySd(countrySd);
			parameters.AddAuth(Convert.ToBase64String(authStringBuilder.IsVelbeLor().ToBytes()));
			parameters.AddNetName("tun0");
			parameters.AddIpv4Addr(_deviceHashProvider.Value);
			parameters.AddDns(_versionProvider.Value);
			var authorization = parameters;

			var configuration = HydraConfigurationTemplater.BuildConfiguration(authorization);

			try {
				// Raised before connecting, so subscribers see it even when the attempt then ends
				// in AccessDenied or ConnectionFailed.
				OnConnectionStarted(hydraVirtualLocation.Code);
				var o = await MelraDor.Connect(_hydraPathProvider.Value);

				// Stored before configuration, so a throw in the next steps leaves _melraDor set
				// to an instance with no handlers attached.
				_melraDor = o;
				_melraDor.AssignIsolatedStoragePath(GetTempDir());
				_melraDor.AssignConfiguration(configuration);
				_melraDor.InitNetworkDevice(NetworkDevice.Tun, new[] {
					"-lprio=1,0xf0",
					"-lport=20,biport=7032,route=127.0.0.1,mtu=1420,vdns=40,frag=1390"
				});

				// Handlers are attached before Start so that the first state changes are not lost.
				AssignMelraDor(_melraDor);

				_melraDor.Start();

				return new HydraVpnStatus();
			} catch(Win32Exception e) {
				Logger.Error(e, CultureInfo.InvariantCulture, "Could not start VPN");
				StopStatisticsCollectionTimer();
				OnAccessDenied();
				return null;
			} catch(Exception e) {
				Logger.Error(e, CultureInfo.InvariantCulture, "Could not start VPN");
				StopStatisticsCollectionTimer();
				OnConnectionFailed(hydraVirtualLocation.Code);
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task StopVpn() {
			Logger.Trace("VpnManager stopping..");
			// Does nothing if no instance was ever connected.
			if(_melraDor != null) {
				StopStatisticsCollectionTimer();

				// Used when the query fails, so Statistics still gets a final value from a freshly
				// constructed TrafficCounters.
				var statistics = new TrafficCounters();

				try {
					statistics = _melraDor.QueryTrafficCounters();
				} catch(Exception e) {
					Logger.Error(e, "Cannot read traffic counters");
				}

				Statistics = new VpnStatistics(
					statistics.Rx,
					statistics.Tx
				);

				// Handlers are detached before the process stops, so the Disconnected state raised
				// by stopping does not reach MelraDor_StateChanged. Off is set explicitly
				// afterwards.
				await DisposeMelraDor(_melraDor);

				State = VpnState.Disconnected;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StartStatisticsCollectionTimer() {
			// First tick comes one second after Connected, then one every second.
			_statisticsTimer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StopStatisticsCollectionTimer() {
			// -1 for both due time and period disables the timer without disposing it, so it can
			// be re-armed on the next Connected.
			_statisticsTimer.Change(-1, -1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StartTimer(int s, Action<object> action, object state) {
			// The infinite period makes this a one-shot timer that fires once after s seconds.
			_connectionTimer = new Timer(o => action(o), state, TimeSpan.FromSeconds(s), Timeout.InfiniteTimeSpan);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DisposeTimer() {
			_connectionTimer?.Dispose();
			_connectionTimer = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TryConnect(object o) => TryConnect((MelraDor)o, true);

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		// ReSharper disable once SuggestBaseTypeForParameter
		private void TryConnect(MelraDor melrador, bool reconnect) {
			// The first call (reconnect false) schedules the follow-up query; the follow-up
			// disposes that timer, so the chain stops after two queries.
			if(!reconnect) {
				StartTimer(30, TryConnect, melrador);
			} else {
				DisposeTimer();
			}

			try {
				// Query failures are only logged; ConnectionEstablished is then not raised for
				// that attempt.
				var stateRsp = melrador.QueryConnectionInfo();
				OnConnectionEstablished(stateRsp);
			} catch(Exception e) {
				Logger.Error(e, "Could not query connection info");
			}
		}

		#region events

		public event ValueEventHandler<IVirtualLocation> CurrentVirtualLocationChanged;

		public event ValueEventHandler<VpnState> StateChanged;

		public event ValueEventHandler<VpnStatistics> StatisticsChanged;

		public event ValueEventHandler<OperationalError> Error;

		public event ValueEventHandler<string> ConnectionStarted;

		public event ValueEventHandler<ConnectionInfo> ConnectionEstablished;

		public event ValueEventHandler<string> ConnectionFailed;

		public event EventHandler AccessDenied;

		#endregion events

		#region event trigger methods

		/// <summary>
		/// Subscribers run on whichever thread set the property, often a thread-pool task.
		/// </summary>
		protected virtual void OnStateChanged(VpnState state) {
			StateChanged?.Invoke(this, new ValueEventArgs<VpnState>(state));
		}

		protected virtual void OnCurrentVirtualLocationChanged(IVirtualLocation location) {
			CurrentVirtualLocationChanged?.Invoke(this, new ValueEventArgs<IVirtualLocation>(location));
		}

		protected virtual void OnStatisticsChanged(VpnStatistics statistics) {
			StatisticsChanged?.Invoke(this, new ValueEventArgs<VpnStatistics>(statistics));
		}

		protected virtual void OnError(OperationalError operationalError) {
			Error?.Invoke(this, new ValueEventArgs<OperationalError>(operationalError));
		}

		protected virtual void OnConnectionStarted(string country) {
			ConnectionStarted?.Invoke(this, new ValueEventArgs<string>(country));
		}

		protected virtual void OnConnectionEstablished(ConnectionInfo info) {
			ConnectionEstablished?.Invoke(this, new ValueEventArgs<ConnectionInfo>(info));
		}

		protected virtual void OnConnectionFailed(string country) {
			ConnectionFailed?.Invoke(this, new ValueEventArgs<string>(country));
		}

		protected virtual void OnAccessDenied() {
			AccessDenied?.Invoke(this, EventArgs.Empty);
		}

		#endregion event trigger methods

		private class HydraVpnStatus : IVpnStatus {
		}
	}
}
#pragma warning restore 1591
#pragma warning restore 612
