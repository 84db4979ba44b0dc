/*
 * Read-only settings for connection analytics: a tracking id, an identification object, the names
 * used for connection start and end events and their category, and numeric slots for reported
 * values.
 */
using Foundation.Analytics.Identification;

namespace Foundation.Analytics.ConnectionAnalytics
{
    public interface IConnectionAnalyticsParameters
    {
        string TrackingId { get; }
        IAnalyticsIdentification Identification { get; }
        string ConnectionStartActionName { get; }
        string ConnectionEndActionName { get; }
        string ConnectionCategoryName { get; }
        /// <summary>
        /// The four integers are numbers, not values: they choose which dimension or metric slot
        /// receives the version, duration and bandwidth figures.
        /// </summary>
        int VersionDimensionNumber { get; }
        int DurationMetricsNumber { get; }
        int ReceivedBandwidthMetricsNumber { get; }
        int TransmittedBandwidthMetricsNumber { get; }
    }
}
