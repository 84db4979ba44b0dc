using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Foundation.Analytics.GA;
using Foundation.Analytics.GA.Appender;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.GA.Filter;
using Foundation.Analytics.GA.Parameters;
using Foundation.Analytics.Identification;
using Foundation.Common.Data;
using Foundation.Common.Web;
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

		private sealed class FixedFilter : IAnalyticsHitFilter
		{
			private readonly AnalyticsHitFilterResult mResult;

			public FixedFilter(AnalyticsHitFilterResult result) => mResult = result;

			public AnalyticsHitFilterResult Apply(HitBuilder builder) => mResult;
		}

		public GoogleAnalyticsTests()
		{
			// HttpChannel asks urlmon.dll (Windows) for the system's user agent; Mono has none.
			typeof(HttpHeaderUtility).GetField("s_systemUserAgent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "Velbelor.Tests");
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			mServer = new BackendServer(port);
			mServer.Start();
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
			await Tracker().Track(mHits.Event("Connection", "Connection Start").EventLabel("s 1").EventValue(5));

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
	}
}
