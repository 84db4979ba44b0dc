/*
 * Sets the Measurement Protocol version parameter on a hit to the fixed value held in
 * SR.MeasurementProtocolRequiredVersion.
 */
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.GA.Appender
{
    internal sealed class ProtocolVersionAppender : IAnalyticsParametersAppender
    {
        public TBuilder AppendTo<TBuilder>(TBuilder builder) where TBuilder : HitBuilder
        {
            return builder.ProtocolVersion(SR.MeasurementProtocolRequiredVersion);
        }
    }
}
