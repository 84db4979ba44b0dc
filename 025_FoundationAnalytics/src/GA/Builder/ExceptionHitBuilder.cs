/*
 * Builds an exception hit. The constructor sets the hit type, and chained setters add the
 * description, which may be empty but not null, and the fatal flag.
 */
using System;

namespace Foundation.Analytics.GA.Builder {
    using static Foundation.Annotations.Check;

    public sealed class ExceptionHitBuilder : HitBuilder {
        internal ExceptionHitBuilder() => this.HitType ( HitType.Exception );

        public ExceptionHitBuilder ExceptionDescription ( String value ) {
            value.NotNull ( nameof ( value ));

            return this.WithParameter ( MeasurementProtocolParameter.ExceptionDescription, value );
        }


        public ExceptionHitBuilder IsExceptionFatal ( Boolean value ) => this.WithParameter ( MeasurementProtocolParameter.IsExceptionFatal, value );
    }
}
