/*
 * Holds a tracking id and an identification, and can also append its own values to builders.
 */
using Foundation.Analytics.GA.Appender;
using Foundation.Analytics.Identification;

namespace Foundation.Analytics.GA.Parameters;

public interface IGoogleAnalyticsParameters : IAnalyticsParametersAppender
{
    string TrackingId { get; }
    IAnalyticsIdentification Identification { get; }
}
