/*
 * Creates a PropertyTracker after rejecting a null, empty or whitespace-only tracking ID; the
 * tracker itself checks the ID only for null.
 */
using Foundation.Analytics.Identification;

namespace Foundation.Analytics.GA
{
    internal sealed class PropertyTrackerFactory : IPropertyTrackerFactory
    {
        public IPropertyTracker Create(string trackingId, IAnalyticsIdentification i)
        {
            Check.NotNullOrWhiteSpace(trackingId, nameof(trackingId));
            Check.NotNull(i, nameof(i));

            return new PropertyTracker(trackingId, i);
        }
    }
}
