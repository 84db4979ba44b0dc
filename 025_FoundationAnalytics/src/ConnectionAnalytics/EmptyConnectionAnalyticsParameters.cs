/*
 * Provides a parameter set whose tracking id is the empty string and whose identification comes
 * from the factory's Client call with Guid.Empty. All names and numbers keep the base defaults.
 */
namespace Foundation.Analytics.ConnectionAnalytics
{
    using System;

    using Foundation.Analytics.Identification;

    internal sealed class EmptyConnectionAnalyticsParameters :
        Foundation.Analytics.ConnectionAnalytics.ConnectionAnalyticsParametersBase
    {
        private readonly IAnalyticsIdentification identification = default(IAnalyticsIdentification);

        public EmptyConnectionAnalyticsParameters(IAnalyticsIdentificationFactory identificationFactory)
        {
            // The identification is built once here, so every read of Identification returns this
            // same instance. A null factory throws at this call.
            this.identification = identificationFactory.Client(Guid.Empty);
        }

        public override string TrackingId => string.Empty;

        public override IAnalyticsIdentification Identification => this.identification;
    }
}
