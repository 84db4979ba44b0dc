using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Tracking;
using Foundation.Composition;
using Foundation.Vpn;
using Foundation.Vpn.Api;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Bandwidth;
using Foundation.Vpn.BackendMode;
using Foundation.Vpn.BandwidthLimit;
using Foundation.Vpn.BandwidthLimit.Reporting;
using Foundation.Vpn.Networking;
using Xunit;

namespace Velbelor.Tests.Bandwidth
{
	public class BandwidthLimitTests
	{

		private sealed class Stored : IValueProvider<TrafficStatisticsData>, IValuable<TrafficStatisticsData>
		{
			private TrafficStatisticsData _value;
			public int Reads;

			public Stored(TrafficStatisticsData value) => _value = value;

			public event EventHandler<ValueEventArgs<TrafficStatisticsData>> ValueChanged { add { } remove { } }

			public TrafficStatisticsData Value
			{
				get { Interlocked.Increment(ref Reads); return _value; }
				set => _value = value;
			}
		}

		private sealed class Session : IVpnSessionStatistics, INetworkStateAwareness
		{
			public event ValueEventHandler<VpnConnectionCounters> CountersChanged;
			public event ValueEventHandler<bool> IsTrafficDivertedChanged { add { } remove { } }

			public VpnConnectionCounters Counters { get; private set; }
			public bool IsTrafficDiverted => true;

			public void Count(long received, long transmitted)
			{
				Counters = new VpnConnectionCounters(received, transmitted);
				CountersChanged?.Invoke(this, new ValueEventArgs<VpnConnectionCounters>(Counters));
			}
		}

		private static (User24HourTrafficService, Session) StartTrafficService(DateTime lastActive, long storedRx)
		{
			var data = TrafficStatisticsData.Create();
			data.FreeUserTrafficStatistics[DateTime.Now.Hour].Rx = storedRx;
			data.FreeUserLastActiveSessionDateTime = lastActive;
			var stored = new Stored(data);
			var catalog = new TestValueCatalog();
			catalog.Values["TrafficStatisticsData"] = stored;
			catalog.Values["is premium"] = Valuable.Create(Bool.False);
			var session = new Session();

			var service = new User24HourTrafficService(catalog, session, session);
			// The stored record is loaded off the constructor thread.
			Assert.True(SpinWait.SpinUntil(() => stored.Reads >= 2, 5000));
			Thread.Sleep(100);
			return (service, session);
		}

		[Fact]
		public void TrafficOfTheLast24Hours_IsCountedPerHour_AndResetAfterADay()
		{
			var (current, session) = StartTrafficService(DateTime.Now, 700);
			session.Count(100, 40);
			session.Count(150, 40);
			var hours = current.GetGroupedTrafficStatistics();
			Assert.Equal((850L, 40L), (hours.Sum(h => h.Rx), hours.Sum(h => h.Tx)));
			current.Dispose();

			var (stale, _) = StartTrafficService(DateTime.Now.AddDays(-2), 700);
			Assert.Equal(0L, stale.GetGroupedTrafficStatistics().Sum(h => h.Rx));
			stale.Dispose();
		}

		private sealed class Config : IBandwidthInfoConfigurationProvider
		{
			public readonly Valuable<BandwidthInfoConfig> Value = Valuable.Create(new BandwidthInfoConfig { IsEnabled = true, Threshold = 500 });

			public IValueProvider<BandwidthInfoConfig> CreateBandwidthInfoConfigValueProvider() => Value;

			public BandwidthInfoConfig QueryBandwidthInfoConfig() => Value.Value;
		}

		private sealed class Modes : IBackendModeProvider
		{
			public event ValueEventHandler<VpnBackendModeState> VpnBackendModeChanged { add { } remove { } }

			public VpnBackendModeState VpnBackendMode => VpnBackendModeState.None;
		}

		private sealed class Backend : IBandwidth24HoursBackendService
		{
			public BandwidthStatus Status;

			public VpnBackendMode VpnBackendMode => VpnBackendMode.Consumer;

			public Task<BandwidthStatus> QueryBandwidthFor24Hours(CancellationToken token = default) => Task.FromResult(Status);

			public Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken token = default) => Task.FromResult(Status);
		}

		[Fact]
		public async Task TheCapCounts_OnlyWhileTheDailyLimitIsWithinTheConfiguredThreshold()
		{
			var backend = new Backend();
			var switcher = new Bandwidth24HoursServiceSwitcher(new[] { backend }, new Config(), new Modes());
			var statuses = new List<BandwidthStatus>();
			switcher.BandwidthStatusChanged += (s, e) => statuses.Add(e.Value);
			Assert.True(switcher.IsEnabled);

			backend.Status = new BandwidthStatus { Limit = 1000, Consumed = 10 };
			await switcher.QueryBandwidthFor24Hours();
			Assert.False(switcher.IsEnabled);

			backend.Status = new BandwidthStatus { Limit = 500, Consumed = 10 };
			await switcher.QueryBandwidthFor24Hours();
			Assert.True(switcher.IsEnabled);
			Assert.Equal(2, statuses.Count);
		}
	

		private sealed class Daily : IBandwidth24HoursService
		{
			public long Consumed;
			public TimeSpan ResetIn = TimeSpan.FromHours(1);

			public event ValueEventHandler<BandwidthStatus> BandwidthStatusChanged;
			public event ValueEventHandler<bool> IsEnabledChanged;

			public bool IsEnabled => true;

			public void Enable() => IsEnabledChanged?.Invoke(this, new ValueEventArgs<bool>(true));

			private BandwidthStatus Status() => new BandwidthStatus { Limit = 1000, Consumed = Consumed, IsLimitReached = Consumed >= 1000, ResetTimeRemaining = ResetIn };

			public Task<BandwidthStatus> QueryBandwidthFor24Hours(CancellationToken token = default)
			{
				var status = Status();
				BandwidthStatusChanged?.Invoke(this, new ValueEventArgs<BandwidthStatus>(status));
				return Task.FromResult(status);
			}

			public Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken token = default) => Task.FromResult(Status());
		}

		private sealed class Report : IBandwidthReport
		{
			public void StatusChanged(BandwidthStatus bandwidthStatus) { }
			public void Unblocked(long consumed) { }
			public void Blocked(long consumed) { }
			public void LimitReached(long consumed, int usage) { }
			public void ApiRequest(string reason) { }
			public void ApiResponse(string reason, BandwidthStatus bandwidthStatus) { }
			public void ApiError(string reason, Exception exception) { }
		}

		[Fact]
		public void AFreeUserIsWarnedAt50And80Percent_BlockedAt100_AndFreedAtTheReset()
		{
			var daily = new Daily();
			var session = new Session();
			var catalog = new TestValueCatalog();
			catalog.Values["is premium"] = Valuable.Create(Bool.False);
			var service = new BandwidthLimitService(daily, new BandwidthLogger(), session, new Report(), session, catalog);
			var notices = new ConcurrentQueue<BandwidthNotificationData>();
			var statuses = 0;
			service.BandwidthNotification += (s, e) => { if (e.Value.NotificationType != BandwidthNotificationType.BandwidthProgress) notices.Enqueue(e.Value); };
			service.BandwidthStatusChanged += (s, e) => Interlocked.Increment(ref statuses);

			daily.Enable();
			Assert.True(SpinWait.SpinUntil(() => statuses > 0, 5000));
			session.Count(600, 0);
			session.Count(850, 0);
			daily.Consumed = 1000;
			daily.ResetIn = TimeSpan.FromMilliseconds(200);
			session.Count(1000, 0);
			Assert.True(SpinWait.SpinUntil(() => notices.Any(n => n.NotificationType == BandwidthNotificationType.BandwidthBlocked), 5000));

			daily.Consumed = 0;
			Assert.True(SpinWait.SpinUntil(() => notices.Any(n => n.NotificationType == BandwidthNotificationType.BandwidthAvailable), 5000));
			Assert.Equal(
				new[] { (BandwidthNotificationType.Bandwidth, 50), (BandwidthNotificationType.Bandwidth, 80), (BandwidthNotificationType.BandwidthBlocked, 100), (BandwidthNotificationType.BandwidthAvailable, 0) },
				notices.Select(n => (n.NotificationType, n.Usage)));
			service.Dispose();
		}

		[Fact]
		public void AfterTheReset_TheWarningsFireAgain_AlsoWhenTrafficWasCountedWhileBlocked()
		{
			var daily = new Daily();
			var session = new Session();
			var catalog = new TestValueCatalog();
			catalog.Values["is premium"] = Valuable.Create(Bool.False);
			var service = new BandwidthLimitService(daily, new BandwidthLogger(), session, new Report(), session, catalog);
			var notices = new ConcurrentQueue<BandwidthNotificationData>();
			var statuses = 0;
			service.BandwidthNotification += (s, e) => { if (e.Value.NotificationType != BandwidthNotificationType.BandwidthProgress) notices.Enqueue(e.Value); };
			service.BandwidthStatusChanged += (s, e) => Interlocked.Increment(ref statuses);

			daily.Enable();
			Assert.True(SpinWait.SpinUntil(() => statuses > 0, 5000));
			daily.Consumed = 1000;
			daily.ResetIn = TimeSpan.FromMilliseconds(500);
			session.Count(1000, 0);
			Assert.True(SpinWait.SpinUntil(() => notices.Any(n => n.NotificationType == BandwidthNotificationType.BandwidthBlocked), 5000));
			session.Count(1100, 0);

			daily.Consumed = 0;
			Assert.True(SpinWait.SpinUntil(() => notices.Any(n => n.NotificationType == BandwidthNotificationType.BandwidthAvailable), 5000));
			session.Count(1700, 0);
			session.Count(1950, 0);
			Assert.True(SpinWait.SpinUntil(() => notices.Count(n => n.NotificationType == BandwidthNotificationType.Bandwidth) == 2, 5000));
			Assert.Equal(new[] { 50, 80 }, notices.Where(n => n.NotificationType == BandwidthNotificationType.Bandwidth).Select(n => n.Usage));
			service.Dispose();
		}
	

		private sealed class Api : IApiClient
		{
			public Task<SubscriptionStatus> QuerySubscription() => throw new NotSupportedException();
			public Task<SubscriptionConfiguration> QuerySubscriptionConfiguration() => throw new NotSupportedException();
			public Task<DeviceLinkStatus> LinkDevice(string email) => throw new NotSupportedException();
			public Task<SubscriptionStatus> SignOut() => throw new NotSupportedException();
			public Task<global::Foundation.Common.Rpc.Subscription.Bandwidth> QueryBandwidthFor24Hours(CancellationToken cancellationToken) =>
				Task.FromResult(new global::Foundation.Common.Rpc.Subscription.Bandwidth { Status = new BandwidthStatus { Limit = 500, Consumed = 100 } });
			public Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken cancellationToken) => throw new NotSupportedException();
		}

		private sealed class Settings : IServiceConfigurationDiscoverer<BandwidthSettings>
		{
			public event EventHandler<ValueEventArgs<BandwidthSettings>> ConfigurationChanged;
			public BandwidthSettings DefaultConfiguration => new BandwidthSettings();
			public Task<BandwidthSettings> QueryConfigurationAsync(VpnLocation location, CancellationToken cancellationToken) => Task.FromResult(DefaultConfiguration);
			public void Discover(BandwidthSettings settings) => ConfigurationChanged?.Invoke(this, new ValueEventArgs<BandwidthSettings>(settings));
		}

		private sealed class Events : IMetaEventTracker
		{
			public void Track<TEvent>(TEvent metaEvent) where TEvent : class, IMetaEvent<TEvent> { }
			public Task TrackAsync<TEvent>(TEvent metaEvent) where TEvent : class, IMetaEvent<TEvent> => Task.CompletedTask;
		}

		[Fact]
		public async Task TheModuleComposesTheDailyLimit_FromTheBackendApiAndTheDiscoveredSettings()
		{
			var session = new Session();
			var settings = new Settings();
			var registry = new ServiceRegistryBuilder(new TestProductInstance()).Initialize().RegisterBasicServices()
				.RegisterValueProvider("TrafficStatisticsData", Valuable.Create(TrafficStatisticsData.Create()))
				.RegisterValueProvider("is premium", Valuable.Create(Bool.False))
				.AddToRegistry(new BandwidthLimitModule())
				.AddToRegistry(ServiceModule.Create(r =>
				{
					r.RegisterInstance<INetworkStateAwareness>(session);
					r.RegisterInstance<IVpnSessionStatistics>(session);
					r.RegisterInstance<IBackendModeProvider>(new Modes());
					r.RegisterInstance<IApiClient>(new Api());
					r.RegisterInstance<IServiceConfigurationDiscoverer<BandwidthSettings>>(settings);
					r.RegisterInstance<IMetaEventTracker>(new Events());
				}))
				.Build();
			var daily = registry.GetInstance<IBandwidth24HoursService>();
			var events = registry.GetInstance<IBandwidthEvents>();
			Assert.NotNull(registry.GetInstance<IUserTrafficService>());
			var statuses = 0;
			events.BandwidthStatusChanged += (s, e) => Interlocked.Increment(ref statuses);

			settings.Discover(new BandwidthSettings { IsEnabled = true, Threshold = 1000 });
			var status = await daily.QueryBandwidthFor24Hours();

			Assert.Equal((500L, 100L), (status.Limit, status.Consumed));
			Assert.True(daily.IsEnabled);
			Assert.True(SpinWait.SpinUntil(() => statuses > 0, 5000));
		}
	}
}
