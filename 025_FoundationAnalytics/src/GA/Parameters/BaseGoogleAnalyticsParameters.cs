/*
 * Holds a tracking ID and an identification, compares instances by both, and writes them onto a
 * hit builder. Derived types supply the two values, and equality and hashing depend only on them,
 * so equal instances can share one dictionary key.
 */
using System;

using Foundation.Analytics.GA.Appender;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.Identification;

namespace Foundation.Analytics.GA.Parameters {
    using static Foundation.Annotations.Check;

    public abstract class BaseGoogleAnalyticsParameters : IGoogleAnalyticsParameters, IAnalyticsParametersAppender, IEquatable<BaseGoogleAnalyticsParameters> {
        public abstract   String                 TrackingId    { get; }
        public abstract   IAnalyticsIdentification Identification { get; }


        /// <summary>
        /// Object.Equals handles null on either side before it calls the virtual Equals.
        /// </summary>
        public static Boolean operator == ( BaseGoogleAnalyticsParameters left, BaseGoogleAnalyticsParameters right ) => Object.Equals ( left, right );
        public static Boolean operator != ( BaseGoogleAnalyticsParameters left, BaseGoogleAnalyticsParameters right ) => !Object.Equals ( left, right );

        public override Boolean Equals ( Object obj ) {
            if ( null == obj )
                return false;

            if ( Object.ReferenceEquals ( this, obj ))
                return true;

            // Any subclass compares by value here, so two different derived types holding equal
            // data count as equal.
            return obj is BaseGoogleAnalyticsParameters e && this.Equals ( e );
        }

        /// <summary>
        /// Hashes the tracking ID without case, as Equals compares it.
        /// </summary>
        public override Int32 GetHashCode () => ( StringComparer.OrdinalIgnoreCase.GetHashCode ( TrackingId ?? String.Empty ), this.Identification ).GetHashCode ();

        public Boolean Equals ( BaseGoogleAnalyticsParameters other )
            =>  other is {} &&
                String.Equals ( TrackingId, other.TrackingId, StringComparison.OrdinalIgnoreCase ) &&
                Object.Equals ( this.Identification, other.Identification );



        public TBuilder AppendTo < TBuilder > ( TBuilder builder ) where TBuilder : HitBuilder {
            builder.NotNull ( nameof ( builder ));

            // Sets the tracking ID first, then lets the identification add its own parameters and
            // return the builder.
            return this.Identification.Apply ( builder.TrackingID ( this.TrackingId ));
        }

    }
}
