using Foundation.Common;

namespace Velbelor.Windows.Services.SessionStatistics
{
    public interface ISessionStatisticsService
    {
        /// <summary>
        /// Raised with new counters as session traffic changes.
        /// </summary>
        event ValueEventHandler<TrafficCounters> SessionCountersChanged;

        // Gets the total traffic for current session.
        TrafficCounters SessionCounters { get; }
    }
}
