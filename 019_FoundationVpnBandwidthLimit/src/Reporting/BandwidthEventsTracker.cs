using System;
using Foundation.Annotations;
using Foundation.Common.Diagnostics;
using Foundation.Common.Tracking;

namespace Foundation.Vpn.BandwidthLimit.Reporting
{
	/// <summary>
	/// Sends bandwidth events through IMetaEventTracker; a failure to send never reaches the caller.
	/// </summary>
	internal sealed class BandwidthEventsTracker
	{
		private readonly IMetaEventTracker _eventTracker;

		public BandwidthEventsTracker(IMetaEventTracker eventTracker)
		{
			_eventTracker = Check.NotNull(eventTracker, nameof(eventTracker));
		}

		public void Track<TEvent>(TEvent metaEvent)
			where TEvent : class, IMetaEvent<TEvent>
		{
			try
			{
				_eventTracker.Track(metaEvent);
			}
			catch (Exception ex)
			{
				ExceptionPolicy.ReportException(ex);
			}
		}
	}
}
