/*
 * Lets a type add its own values to any hit builder and get back a builder of the caller's type.
 */
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.GA.Appender;

public interface IAnalyticsParametersAppender
{
    TBuilder AppendTo<TBuilder>(TBuilder builder)
        where TBuilder : HitBuilder;
}
