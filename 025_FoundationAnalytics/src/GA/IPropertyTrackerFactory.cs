/*
 * Builds a tracker from a tracking id plus an identification, or from a parameters object that
 * holds both.
 */
using Foundation.Analytics.GA.Parameters;
using Foundation.Analytics.Identification;

namespace Foundation.Analytics.GA;

public interface IPropertyTrackerFactory
{
    IPropertyTracker Create(string trackingId, IAnalyticsIdentification identification);
    IPropertyTracker Create(IGoogleAnalyticsParameters parameters);
}
