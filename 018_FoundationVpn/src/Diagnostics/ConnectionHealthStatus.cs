/*
 * Tracks whether traffic goes through the VPN tunnel and publishes the result as
 * ConnectionTrafficState. Initialize hooks the traffic-diverted change event and a throttled
 * stream of routing table row add, remove and change events, and both feed work into one task
 * queue through _cancelPreviousTasks. While traffic is diverted, a loop asks
 * IConnectionTrafficChecker for the state, first after 5 seconds and then every 60 seconds; when
 * diversion ends, the state is reset to Unknown. Route changes start the loop only while traffic
 * is diverted and a connected VPN product other than the tunnel adapter is found. Disposal
 * detaches the handlers and disposes the queue.
 */
namespace Foundation.Vpn.Diagnostics
{
	using System;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using Foundation.Annotations;
	using Foundation.Composition;
	using Foundation.Networking;
	using Foundation.Networking.Routing;
	using Networking;
	using Common;
	using Common.Networking;
	using Common.Reactive;
	using Common.Threading;

	/// <inheritdoc />
	internal sealed class ConnectionHealthStatus : IConnectionHealthStatus, IInitializable, IAsyncDisposable, IDisposable
	{
		/// <summary>
		/// Used only as the first wait when the check loop starts; the later checks wait
		/// TrafficCheckInterval instead.
		/// </summary>
		private static readonly TimeSpan PingInterval = TimeSpan.FromSeconds(5);
		private static readonly TimeSpan TrafficCheckInterval = TimeSpan.FromSeconds(60);

		private readonly INetworkStateAwareness _networkStateAwareness;
		private readonly IConnectionTrafficChecker _connectionTrafficChecker;
		private readonly IRoutingTableEvents _routingTable;
		private readonly IConnectedVpnDetectionService _connectedVpnDetectionService;
		private readonly INetworkAdapterInfoService _networkAdapterInfoService;

		private readonly TaskQueue _taskQueue;
		private readonly ITaskQueue _cancelPreviousTasks;
		private readonly DisposableBag _disposables;
		
		private ConnectionTrafficState _connectionTrafficState;

		public ConnectionHealthStatus(
			INetworkStateAwareness networkStateAwareness,
			IConnectionTrafficChecker connectionTrafficChecker,
			IRoutingTableEvents routingTableEvents,
			IConnectedVpnDetectionService anotherVpnDetectionService,
			INetworkAdapterInfoService networkAdapterInfoService)
		{
			Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
			Check.NotNull(connectionTrafficChecker, nameof(connectionTrafficChecker));
			Check.NotNull(routingTableEvents, nameof(routingTableEvents));
			Check.NotNull(anotherVpnDetectionService, nameof(anotherVpnDetectionService));
			Check.NotNull(networkAdapterInfoService, nameof(networkAdapterInfoService));

			_networkStateAwareness = networkStateAwareness;
			_connectionTrafficChecker = connectionTrafficChecker;
			_routingTable = routingTableEvents;
			_connectedVpnDetectionService = anotherVpnDetectionService;
			_networkAdapterInfoService = networkAdapterInfoService;
			_taskQueue = new TaskQueue();
			// All check and reset work goes through this wrapper rather than through _taskQueue
			// directly, and the loop in CheckTrafficGoesInsideTunnelAsync stops only when the
			// token it is given is cancelled.
			_cancelPreviousTasks = _taskQueue.CreateCancelPrevious();
			_disposables = new DisposableBag(1);
		}

		/// <inheritdoc />
		public event EventHandler<ValueEventArgs<ConnectionTrafficState>> ConnectionTrafficStateChanged;

		/// <inheritdoc />
		public ConnectionTrafficState ConnectionTrafficState
		{
			get => _connectionTrafficState;
			private set
			{
				// The change event is raised only on an actual change, so repeated checks that
				// give the same result stay silent; handlers run on whichever thread does the set.
				if (_connectionTrafficState == value)
				{
					return;
				}

				_connectionTrafficState = value;
				ConnectionTrafficStateChanged?.Invoke(this, new ValueEventArgs<ConnectionTrafficState>(value));
			}
		}

		/// <inheritdoc />
		public void Initialize()
		{
			_networkStateAwareness.IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;

			// Merges the three routing table events into one stream; Throttle passes on only the
			// last event after 2 seconds with no new one, so route edits at 0.0, 0.5 and 1.2 s
			// give a single OnRouteChanged call at about 3.2 s.
			var routeChanges = Observable
				.FromEvent<ValueEventArgs<IPForwardRow>>(
					d => _routingTable.RowAdded += d,
					d => _routingTable.RowAdded -= d)
				.Merge(
					Observable.FromEvent<ValueEventArgs<IPForwardRow>>(
						d => _routingTable.RowRemoved += d,
						d => _routingTable.RowRemoved -= d))
				.Merge(
					Observable.FromEvent<ValueEventArgs<IPForwardRow>>(
						d => _routingTable.RowChanged += d,
						d => _routingTable.RowChanged -= d))
				.Throttle(TimeSpan.FromSeconds(2));

			var checkSubscription = routeChanges.Subscribe(OnRouteChanged);

			// Disposing this subscription through _disposables removes the three routing table
			// handlers added by FromEvent.
			_disposables.Add(checkSubscription);
		}

		/// <inheritdoc />
		public async ValueTask DisposeAsync()
		{
			_networkStateAwareness.IsTrafficDivertedChanged -= OnIsTrafficDivertedChanged;
			_disposables.Dispose();
			await _taskQueue.DisposeAsync().ConfigureAwait(false);
			Dispose();
		}

		/// <inheritdoc />
		public void Dispose()
		{
			_networkStateAwareness.IsTrafficDivertedChanged -= OnIsTrafficDivertedChanged;
			_disposables.Dispose();
			_taskQueue.Dispose();
		}

		private void OnRouteChanged(ValueEventArgs<IPForwardRow> e)
		{
			// Nothing is queued unless traffic is diverted and another VPN is present, so ordinary
			// route churn does not restart the check loop.
			if (_networkStateAwareness.IsTrafficDiverted && IsAnotherVpnConnected())
			{
				_cancelPreviousTasks.Enqueue(CheckTrafficGoesInsideTunnelAsync);
			}
		}

		private bool IsAnotherVpnConnected()
		{
			// True if any detected product has no interface index or an index that differs from
			// the tunnel adapter's. With tunnel index 12, products at 12 only give false, while
			// one at 7 or one without an index gives true, and an empty list gives false.
			return _connectedVpnDetectionService.EnumerateConnectedVpnProducts()
				.Any(x => !x.TryGetIndex(out var i) || i != _networkAdapterInfoService.TunnelAdapterInterfaceIndex);
		}

		private void OnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
		{
			if (e.Value)
			{
				_cancelPreviousTasks.Enqueue(CheckTrafficGoesInsideTunnelAsync);
			}
			else
			{
				_cancelPreviousTasks.Enqueue(OnConnectionDisconnected);
			}
		}

		private async Task CheckTrafficGoesInsideTunnelAsync(CancellationToken cancellationToken)
		{
			// don't check the traffic right now, give the system a chance 
			await Task.Delay(PingInterval, cancellationToken).ConfigureAwait(false);

			// Cancellation usually lands during one of the Task.Delay calls, which then throws
			// OperationCanceledException and ends the task instead of the loop condition.
			while (!cancellationToken.IsCancellationRequested)
			{
				// check traffic first and THEN set state
				var state = await _connectionTrafficChecker.CheckTrafficGoesInsideTunnelAsync().ConfigureAwait(false);
				ConnectionTrafficState = state;
				await Task.Delay(TrafficCheckInterval, cancellationToken).ConfigureAwait(false);
			}
		}

		private void OnConnectionDisconnected(CancellationToken cancellationToken)
		{
			// The token is ignored; the event fires unless the state was already Unknown.
			ConnectionTrafficState = ConnectionTrafficState.Unknown;
		}
	}
}
