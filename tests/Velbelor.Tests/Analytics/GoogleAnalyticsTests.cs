using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Analytics;
using Foundation.Analytics.ConnectionAnalytics;
using Foundation.Analytics.Filters;
using Foundation.Analytics.GA;
using Foundation.Analytics.GA.Appender;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.GA.Filter;
using Foundation.Analytics.GA.Parameters;
using Foundation.Analytics.Identification;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Web;
using Foundation.Composition;
using Foundation.Vpn;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;
using Velbelor.Stubs.Backend;
using Xunit;

namespace Velbelor.Tests.Analytics
{
	// The measurement protocol client: hits built by the hit factory, stamped by the appenders,
	// judged by the filters and posted by the property tracker to the tracker sink of the backend
	// stand-in.
	public sealed class GoogleAnalyticsTests : IDisposable
	{
		private static readonly Guid ClientId = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");

		private readonly BackendServer mServer;
		private readonly AnalyticsHitFactory mHits = new AnalyticsHitFactory();
		private readonly AnalyticsIdentificationFactory mIds = new AnalyticsIdentificationFactory();

		// Hands the tracker a channel to the sink: the tracker's base address is the setting
		// GoogleAnalyticsUrl, which a run points at the stand-in's /ga/.
		private sealed class SinkChannelFactory : IHttpChannelFactory
		{
			private readonly Uri mAddress;

			public SinkChannelFactory(Uri address) => mAddress = address;

			public HttpChannel Create(Uri baseAddress, ChannelParameters parameters) => new HttpChannel(mAddress, new HttpChannelMessageHandlerFactory(), parameters);
		}

		// The discovered Google Analytics settings; the first query waits until the test answers it.
		private sealed class Discoverer : IServiceConfigurationDiscoverer<GoogleAnalyticsSettings>
		{
			public readonly TaskCompletionSource<GoogleAnalyticsSettings> Query = new TaskCompletionSource<GoogleAnalyticsSettings>();

			public event EventHandler<ValueEventArgs<GoogleAnalyticsSettings>> ConfigurationChanged;

			public GoogleAnalyticsSettings DefaultConfiguration => GoogleAnalyticsSettings.Default;

			public Task<GoogleAnalyticsSettings> QueryConfigurationAsync(VpnLocation location, CancellationToken cancellationToken) => Query.Task;

			public void Change(GoogleAnalyticsSettings settings) => ConfigurationChanged?.Invoke(this, new ValueEventArgs<GoogleAnalyticsSettings>(settings));
		}

		private sealed class Sessions : IVpnSessionEvents
		{
			public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionStarted;
			public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionRestarted;
			public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionEnded;
			public event EventHandler<ValueEventArgs<IVpnConnectionInfo>> ConnectionBroken;
			public event EventHandler<ValueEventArgs<Reason>> SessionAutoTerminated;
			public event EventHandler<FailedToConnectEventArgs> FailedToConnect;

			public void Start(IVpnConnectionInfo info) => SessionStarted?.Invoke(this, new ValueEventArgs<IVpnConnectionInfo>(info));

			public void End(IVpnConnectionInfo info) => SessionEnded?.Invoke(this, new ValueEventArgs<IVpnConnectionInfo>(info));
		}

		private sealed class Connection : IVpnConnectionInfo
		{
			public VpnBackendMode BackendMode => default;
			public string ProtocolVersion => null;
			public string Protocol => null;
			public Guid SessionId => ClientId;
			public Guid AttemptId => default;
			public VpnLocation VirtualLocation => null;
			public global::Foundation.Common.Networking.NetworkInterfaceIndex PrimaryNetworkAdapterId => default;
			public global::Foundation.Common.Networking.NetworkInterfaceIndex VirtualNetworkAdapterId => default;
			public IPEndPoint ServerEndPoint => null;
			public IPAddress RemoteAddress => null;
			public bool EnableBypassDomains => false;
			public bool EnableRouteDomains => false;
			public NetworkCredential Credentials => null;
			public string ServerName => null;
			public VpnConnectionCounters GetStatistics() => new VpnConnectionCounters(100, 50);
		}

		private sealed class FixedFilter : IAnalyticsHitFilter
		{
			private readonly AnalyticsHitFilterResult mResult;

			public FixedFilter(AnalyticsHitFilterResult result) => mResult = result;

			public AnalyticsHitFilterResult Apply(HitBuilder builder) => mResult;
		}

		public GoogleAnalyticsTests()
		{
			mServer = TestBackend.Start();
		}

		public void Dispose() => mServer.Dispose();

		private PropertyTracker Tracker(params IAnalyticsHitFilter[] filters) => new PropertyTracker(
			new IAnalyticsParametersAppender[] { GoogleAnalyticsParameters.Create("UA-1", mIds.Client(ClientId)), new ProtocolVersionAppender() },
			filters,
			new SinkChannelFactory(new Uri(mServer.BaseAddress, "ga/")));

		private string[] Posted() => mServer.Records.TryGetValue("ga", out var posts) ? posts.ToArray() : new string[0];

		[Fact]
		public async Task TrackedEventIsPostedWithVersionTrackingIdAndClient()
		{
			var discoverer = new Discoverer();
			discoverer.Query.SetResult(new GoogleAnalyticsSettings { IsEnabled = true, MaxEventsCap = 100 });
			IServiceRegistry registry = new ServiceRegistryBuilder(new TestProductInstance()).Initialize().RegisterBasicServices()
				.RegisterRootDataContainer(new MemoryDataContainer())
				.AddToRegistry(new AnalyticsModule(enableTrackingAbility: false))
				.AddToRegistry(ServiceModule.Create(r =>
				{
					r.RegisterInstance<IServiceConfigurationDiscoverer<GoogleAnalyticsSettings>>(discoverer);
					r.RegisterInstance<IHttpChannelFactory>(new SinkChannelFactory(new Uri(mServer.BaseAddress, "ga/")));
				}))
				.Build();
			var parameters = GoogleAnalyticsParameters.Create("UA-1", registry.GetInstance<IAnalyticsIdentificationFactory>().Client(ClientId));
			// Until the discovered settings switch analytics on, hits are denied.
			var optOut = registry.GetInstance<IReadOnlyCollection<IAnalyticsHitFilter>>().OfType<UserOptOutFilter>().Single();
			Assert.True(SpinWait.SpinUntil(() => optOut.Apply(null) == AnalyticsHitFilterResult.Ignore, 5000));

			var hit = registry.GetInstance<IAnalyticsHitFactory>().Event("Connection", "Connection Start").EventLabel("s 1").EventValue(5);
			await registry.GetInstance<IPropertyTrackerFactory>().Create(parameters).Track(hit);

			var post = Assert.Single(Posted()).Split('\n');
			Assert.Equal("/ga/hits", post[0]);
			var fields = post[1].Split('&');
			Assert.Subset(fields.ToHashSet(), new[] { "v=1", "t=event", "tid=UA-1", "cid=" + ClientId, "ec=Connection", "ea=Connection+Start", "el=s+1", "ev=5" }.ToHashSet());
		}

		[Fact]
		public async Task FirstDecidingFilterWinsAndDeniedHitsAreNotSent()
		{
			await Tracker(new FixedFilter(AnalyticsHitFilterResult.Ignore), new FixedFilter(AnalyticsHitFilterResult.Deny), new FixedFilter(AnalyticsHitFilterResult.Allow)).Track(mHits.ScreenView("Home"));
			Assert.Empty(Posted());

			await Tracker(new FixedFilter(AnalyticsHitFilterResult.Allow), new FixedFilter(AnalyticsHitFilterResult.Deny)).Track(mHits.ScreenView("Home"));
			Assert.Contains("cd=Home", Assert.Single(Posted()));
		}

		[Fact]
		public void HitBuildingRules()
		{
			// Required fields: the factory refuses blank ones, Build refuses a hit with no tracking
			// id or no client/user id.
			Assert.Throws<ArgumentException>(() => mHits.Event("", "Start"));
			var hit = mHits.Event("Connection", "Start").ProtocolVersion("1");
			Assert.Throws<InvalidOperationException>(() => hit.Build());
			hit.TrackingID("UA-1");
			Assert.Throws<InvalidOperationException>(() => hit.Build());
			Assert.Contains("uid=u", mIds.User("u").Apply(hit).Build());

			// A flag is written as 1 or 0; a value over the parameter's length limit is refused.
			Assert.Contains("exf=1", mHits.Exception().IsExceptionFatal(true).ProtocolVersion("1").TrackingID("UA-1").ClientID(ClientId).Build());
			Assert.Throws<ArgumentException>(() => mHits.Event("Connection", new string('a', 600)));

			// A page view needs its location, or its host and path both.
			var page = mHits.PageView("example.com", "/").ProtocolVersion("1").TrackingID("UA-1").ClientID(ClientId);
			Assert.Contains("dh=example.com", page.Build());
			page.Parameters.Remove(MeasurementProtocolParameter.DocumentPath);
			Assert.Throws<InvalidOperationException>(() => page.Build());
		}

		[Fact]
		public void IdentificationsStampClientAndUserAndProvidersAreReadPerHit()
		{
			var user = Valuable.Create("first");
			var mixed = mIds.Mixed(ValueProvider.Create(ClientId), user);
			user.Value = "second";
			var fields = mixed.Apply(mHits.ScreenView("Home")).Parameters;
			Assert.Equal(ClientId.ToString(), fields[MeasurementProtocolParameter.ClientID]);
			Assert.Equal("second", fields[MeasurementProtocolParameter.UserID]);

			Assert.Throws<ArgumentException>(() => mIds.User(" "));
			// The tracker factory keeps one tracker per property: tracking id and user id compare
			// without case.
			var trackers = new PropertyTrackerFactory(new IAnalyticsParametersAppender[0], new IAnalyticsHitFilter[0], new SinkChannelFactory(mServer.BaseAddress));
			Assert.Same(trackers.Create("UA-1", mIds.User("Ann")), trackers.Create("ua-1", mIds.User("ANN")));
			Assert.NotSame(trackers.Create("UA-1", mIds.User("Ann")), trackers.Create("UA-2", mIds.User("Ann")));
		}

		[Fact]
		public void EventsCapDeniesPastTheDailyCapAndKeepsTheCountAcrossRestarts()
		{
			var container = new MemoryDataContainer();
			var discoverer = new Discoverer();
			discoverer.Query.SetResult(new GoogleAnalyticsSettings { IsEnabled = true, MaxEventsCap = 2 });
			var filter = new EventsCapHitFilter(discoverer, container);
			Assert.Equal(AnalyticsHitFilterResult.Ignore, filter.Apply(null));
			Assert.Equal(AnalyticsHitFilterResult.Ignore, filter.Apply(null));
			Assert.Equal(AnalyticsHitFilterResult.Deny, filter.Apply(null));
			Assert.Equal(AnalyticsHitFilterResult.Deny, new EventsCapHitFilter(discoverer, container).Apply(null));

			// A day after the period started the count starts again; a cap of 0 sets no limit.
			container.CreateValuable(EncodedStrings.StringTable.Get(1184), DateTimeOffset.MinValue).Value = DateTimeOffset.UtcNow.AddDays(-1);
			filter = new EventsCapHitFilter(discoverer, container);
			Assert.Equal(AnalyticsHitFilterResult.Ignore, filter.Apply(null));
			Assert.Equal(AnalyticsHitFilterResult.Ignore, filter.Apply(null));
			Assert.Equal(AnalyticsHitFilterResult.Deny, filter.Apply(null));
			discoverer.Change(new GoogleAnalyticsSettings { IsEnabled = true, MaxEventsCap = 0 });
			Assert.Equal(AnalyticsHitFilterResult.Ignore, filter.Apply(null));
		}

		[Fact]
		public void OptOutDeniesWhileTheSettingsSwitchAnalyticsOff()
		{
			var discoverer = new Discoverer();
			var filter = new UserOptOutFilter(discoverer);
			Assert.Equal(AnalyticsHitFilterResult.Deny, filter.Apply(null));
			discoverer.Change(new GoogleAnalyticsSettings { IsEnabled = true });
			Assert.Equal(AnalyticsHitFilterResult.Ignore, filter.Apply(null));
			discoverer.Change(new GoogleAnalyticsSettings { IsEnabled = false });
			Assert.Equal(AnalyticsHitFilterResult.Deny, filter.Apply(null));
		}

		[Fact]
		public void ConnectionTrackerSendsSessionStartAndEndWithDurationAndTraffic()
		{
			var sessions = new Sessions();
			var trackers = new PropertyTrackerFactory(new IAnalyticsParametersAppender[] { new ProtocolVersionAppender() }, new IAnalyticsHitFilter[0], new SinkChannelFactory(new Uri(mServer.BaseAddress, "ga/")));
			var tracker = new ConnectionAnalyticsTracker(GoogleAnalyticsParameters.Create("UA-1", mIds.Client(ClientId)), new EmptyConnectionAnalyticsParameters(mIds), mHits, new Discoverer(), trackers, new TestProductInstance(), sessions);
			tracker.Initialize();

			sessions.Start(new Connection());
			sessions.End(new Connection());

			Assert.True(SpinWait.SpinUntil(() => Posted().Length == 2, 5000));
			var posts = Posted().Select(p => p.Split('\n')[1].Split('&').ToHashSet()).ToArray();
			Assert.Subset(posts[0], new[] { "ec=Connection", "ea=Connection+Start", "el=" + ClientId }.ToHashSet());
			Assert.Subset(posts[1], new[] { "ea=Connection+End", "el=" + ClientId, "cm2=100", "cm3=50" }.ToHashSet());
			Assert.Contains(posts[1], f => f.StartsWith("cm1="));
		}
	}
}
