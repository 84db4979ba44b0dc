/*
 * Judges one hit builder and answers Ignore, Allow or Deny.
 */
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.GA.Filter;

public interface IAnalyticsHitFilter
{
    AnalyticsHitFilterResult Apply(HitBuilder builder);
}
