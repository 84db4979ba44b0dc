using System;
using Foundation.Annotations;
using Foundation.Common.Rpc.Subscription;

namespace Foundation.Vpn.BandwidthLimit.Reporting
{
	/// <summary>
	/// Reports what the 24-hour bandwidth services do as bandwidth events.
	/// </summary>
	internal sealed class BandwidthReport : IBandwidthReport
	{
		private readonly BandwidthEventsTracker _tracker;
		private readonly BandwidthEventsBuilder _builder;

		public BandwidthReport(BandwidthEventsTracker tracker, BandwidthEventsBuilder builder)
		{
			_tracker = Check.NotNull(tracker, nameof(tracker));
			_builder = Check.NotNull(builder, nameof(builder));
		}

		public void StatusChanged(BandwidthStatus bandwidthStatus) => _tracker.Track(_builder.CreateStatusChangedEvent(bandwidthStatus));

		public void Unblocked(long consumed) => _tracker.Track(_builder.CreateBandwidthEvent(BandwidthWellKnownEvents.BandwidthUnblocked, consumed));

		public void Blocked(long consumed) => _tracker.Track(_builder.CreateBandwidthEvent(BandwidthWellKnownEvents.HardLimitReached, consumed));

		public void LimitReached(long consumed, int usage) => _tracker.Track(_builder.CreateBandwidthEvent(BandwidthWellKnownEvents.LimitReached, consumed, usage));

		public void ApiRequest(string reason) => _tracker.Track(_builder.CreateApiRequestEvent(reason));

		public void ApiResponse(string reason, BandwidthStatus bandwidthStatus) => _tracker.Track(_builder.CreateApiResponseEvent(reason, bandwidthStatus, null));

		public void ApiError(string reason, Exception exception) => _tracker.Track(_builder.CreateApiResponseEvent(reason, null, exception));
	}
}
