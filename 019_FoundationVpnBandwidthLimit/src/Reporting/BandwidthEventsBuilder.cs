using System;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using Foundation.Vpn.BandwidthLimit.Reporting.Events;

namespace Foundation.Vpn.BandwidthLimit.Reporting
{
	/// <summary>
	/// Builds the bandwidth events that BandwidthReport sends.
	/// </summary>
	internal sealed class BandwidthEventsBuilder
	{
		public IBandwidthEvent CreateBandwidthEvent(string action, long consumed, int usage = 0)
		{
			var bandwidthEvent = DataContract.Create<IBandwidthEvent>();
			bandwidthEvent.Action = action;
			bandwidthEvent.Notes = DataContract.Create<IBandwidthEventNotes>();
			bandwidthEvent.Notes.Consumed = consumed;
			bandwidthEvent.Notes.Usage = usage;
			return bandwidthEvent;
		}

		public IBandwidthStatusChangedEvent CreateStatusChangedEvent(BandwidthStatus status)
		{
			var statusEvent = DataContract.Create<IBandwidthStatusChangedEvent>();
			statusEvent.Notes = CreateStatusNotes(status);
			return statusEvent;
		}

		public IBandwidthApiRequestEvent CreateApiRequestEvent(string reason)
		{
			var requestEvent = DataContract.Create<IBandwidthApiRequestEvent>();
			requestEvent.Source = BandwidthWellKnownEvents.SubmitLimitReached;
			requestEvent.Reason = reason;
			return requestEvent;
		}

		public IBandwidthApiResponseEvent CreateApiResponseEvent(string reason, BandwidthStatus status, Exception exception)
		{
			var responseEvent = DataContract.Create<IBandwidthApiResponseEvent>();
			responseEvent.Source = BandwidthWellKnownEvents.ResponseLimitReached;
			responseEvent.Reason = reason;
			if (status != null)
				responseEvent.Notes = CreateStatusNotes(status);
			if (exception != null)
			{
				responseEvent.ErrorCode = exception.HResult;
				responseEvent.ErrorDescription = exception.Message;
			}

			return responseEvent;
		}

		private static IBandwidthStatusNotes CreateStatusNotes(BandwidthStatus status)
		{
			var notes = DataContract.Create<IBandwidthStatusNotes>();
			notes.Limit = status.Limit;
			notes.Consumed = status.Consumed;
			notes.IsLimitReached = status.IsLimitReached;
			notes.ResetTimeRemaining = (TimeDuration)status.ResetTimeRemaining;
			return notes;
		}
	}
}
