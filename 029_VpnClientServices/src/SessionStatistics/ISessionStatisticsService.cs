/*
 * Exposes the current session's traffic counters, with an event carrying new counters on change.
 */
using Foundation.Common;
using Foundation.Vpn;

namespace Velbelor.Windows.Services.SessionStatistics
{
	/// <summary>
	/// Session counters service
	/// </summary>
	public interface ISessionStatisticsService
	{
		TrafficCounters SessionCounters { get; }

		event ValueEventHandler<TrafficCounters> SessionCountersChanged;
	}
}
