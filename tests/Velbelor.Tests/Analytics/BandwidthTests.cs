using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Tracking;
using Foundation.Vpn;
using Foundation.Vpn.BandwidthLimit;
using Foundation.Vpn.BandwidthLimit.Reporting;
using Foundation.Vpn.BandwidthLimit.Reporting.Events;
using Foundation.Vpn.Networking;
using Xunit;

namespace Velbelor.Tests.Analytics
{
	public class BandwidthTests
	{
		private sealed class Tracker : IMetaEventTracker
		{
			public readonly List<object> Events = new List<object>();

			public void Track<TEvent>(TEvent metaEvent) where TEvent : class, IMetaEvent<TEvent> => Events.Add(metaEvent);

			public Task TrackAsync<TEvent>(TEvent metaEvent) where TEvent : class, IMetaEvent<TEvent> { Track(metaEvent); return Task.CompletedTask; }
		}

		private sealed class Network : INetworkStateAwareness
		{
			public event ValueEventHandler<bool> IsTrafficDivertedChanged;

			public bool IsTrafficDiverted => false;

			public void Divert() => IsTrafficDivertedChanged?.Invoke(this, new ValueEventArgs<bool>(true));
		}

		private sealed class Backend : Bandwidth24HoursService
		{
			public BandwidthStatus Status = new BandwidthStatus { Limit = 1000, Consumed = 400 };

			public Backend(INetworkStateAwareness network, IBandwidthReport report) : base(network, new BandwidthLogger(), report) { }

			public override VpnBackendMode VpnBackendMode => VpnBackendMode.Consumer;

			protected override Task<BandwidthStatus> QueryBandwidthFor24HoursInternal(CancellationToken token) => Task.FromResult(Status);

			protected override Task<BandwidthStatus> SubmitBandwidthLimitReachedInternal(CancellationToken token) => Task.FromResult(Status);
		}

		[Fact]
		public void TheCapAndApiFailuresAreReportedAsEvents()
		{
			var tracker = new Tracker();
			var report = new BandwidthReport(new BandwidthEventsTracker(tracker), new BandwidthEventsBuilder());

			report.LimitReached(900, 90);
			report.ApiError("queryBandwidthFor24Hours", new TimeoutException("late"));

			var limit = Assert.IsAssignableFrom<IBandwidthEvent>(tracker.Events[0]);
			Assert.Equal(BandwidthWellKnownEvents.LimitReached, limit.Action);
			Assert.Equal((900L, 90), (limit.Notes.Consumed, limit.Notes.Usage));
			var error = Assert.IsAssignableFrom<IBandwidthApiResponseEvent>(tracker.Events[1]);
			Assert.Equal(("queryBandwidthFor24Hours", "late"), (error.Reason, error.ErrorDescription));
		}

		private sealed class Report : IBandwidthReport
		{
			public readonly List<BandwidthStatus> Statuses = new List<BandwidthStatus>();

			public void StatusChanged(BandwidthStatus bandwidthStatus) => Statuses.Add(bandwidthStatus);
			public void Unblocked(long consumed) { }
			public void Blocked(long consumed) { }
			public void LimitReached(long consumed, int usage) { }
			public void ApiRequest(string reason) { }
			public void ApiResponse(string reason, BandwidthStatus bandwidthStatus) { }
			public void ApiError(string reason, Exception exception) { }
		}

		[Fact]
		public async Task AStatusIsReportedOnceUntilTrafficIsDiverted()
		{
			var report = new Report();
			var network = new Network();
			var backend = new Backend(network, report);

			await backend.QueryBandwidthFor24Hours(CancellationToken.None);
			await backend.SubmitBandwidthLimitReached(CancellationToken.None);
			Assert.Single(report.Statuses);

			network.Divert();
			await backend.QueryBandwidthFor24Hours(CancellationToken.None);
			Assert.Equal(2, report.Statuses.Count);

			backend.Status = new BandwidthStatus { Limit = 1000, Consumed = 1000, IsLimitReached = true };
			await backend.SubmitBandwidthLimitReached(CancellationToken.None);
			Assert.True(report.Statuses[2].IsLimitReached);
		}
	}
}
