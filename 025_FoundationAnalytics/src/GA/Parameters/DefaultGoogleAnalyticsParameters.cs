/*
 * Stores a tracking ID and an identification fixed at construction and exposes them through the
 * base class properties.
 */
using System;

using Foundation.Analytics.Identification;
using Foundation.Analytics.Identification.Providers;

namespace Foundation.Analytics.GA.Parameters {
    using static Foundation.Annotations.Check;

    internal sealed class DefaultGoogleAnalyticsParameters : BaseGoogleAnalyticsParameters {
        private readonly String                     _TrackingId;
        private readonly IAnalyticsIdentification   _Identification;

        /// <summary>
        /// Unlike the other constructor, skips the non-empty check and uses a client identification
        /// built from Guid.Empty.
        /// </summary>
        public DefaultGoogleAnalyticsParameters () {
            this._TrackingId     = String.Empty;
            this._Identification = new ClientIdentification ( Guid.Empty );
        }

        internal DefaultGoogleAnalyticsParameters ( String trackingId,
                                                    IAnalyticsIdentification identification ) {

            // Rejects an empty tracking ID and a null identification before storing them.
            _TrackingId = trackingId.NotEmpty ( nameof ( trackingId ));
            _Identification = identification.NotNull ( nameof ( identification ));
        }



        public override String TrackingId => _TrackingId;
        public override IAnalyticsIdentification Identification => _Identification;
    }
}
