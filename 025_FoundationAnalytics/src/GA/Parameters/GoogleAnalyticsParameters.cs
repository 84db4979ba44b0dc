/*
 * Validates the tracking ID and identification and returns them as a new parameters object; the
 * constructor it calls checks both again.
 */
using System;

using Foundation.Analytics.Identification;

namespace Foundation.Analytics.GA.Parameters {
    using static Foundation.Annotations.Check;

    public static class GoogleAnalyticsParameters {
        public static IGoogleAnalyticsParameters Create ( String trackingId, IAnalyticsIdentification identification ) {
            trackingId.NotEmpty   ( nameof ( trackingId ));
            identification.NotNull ( nameof ( identification ));

            return new DefaultGoogleAnalyticsParameters ( trackingId, identification );
        }
    }
}
