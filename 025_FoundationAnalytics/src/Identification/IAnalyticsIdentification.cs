/*
 * Puts identity details onto a builder and returns a builder of the caller's type.
 */
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.Identification
{
    public interface IAnalyticsIdentification
    {
        TBuilder Apply<TBuilder>(TBuilder builder)
            where TBuilder : HitBuilder;
    }
}
