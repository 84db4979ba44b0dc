/*
 * Builds an event hit. The constructor tags the hit as an event and stores the required category
 * and action, and optional setters add a label and a value through the inherited WithParameter.
 * Each setter returns the same builder so calls chain, and Validate adds a check that category and
 * action are present to the base checks.
 */
using System;

namespace Foundation.Analytics.GA.Builder {
    using static Foundation.Annotations.Check;

    public sealed class EventHitBuilder : HitBuilder {
        internal EventHitBuilder ( String category, String action ) {
            category.NotEmpty ( nameof ( category ));
            action.NotEmpty ( nameof ( action ));

            // Goes through the public setters, so the constructor's category and action pass the
            // same checks as later overrides.
            this.HitType ( HitType.Event )
                .EventCategory ( category )
                .EventAction   ( action );
        }

        public EventHitBuilder EventCategory ( String value ) {
            value.NotEmpty ( nameof ( value ));

            return this.WithParameter ( MeasurementProtocolParameter.EventCategory, value );
        }

        public EventHitBuilder EventAction ( String value ) {
            value.NotEmpty ( nameof ( value ));

            return this.WithParameter ( MeasurementProtocolParameter.EventAction, value );
        }

        public EventHitBuilder EventLabel ( String value ) {
            value.NotNull ( nameof ( value ));

            return this.WithParameter ( MeasurementProtocolParameter.EventLabel, value );
        }

        /// <summary>
        /// A Guid label needs no null check, since Guid is a value type.
        /// </summary>
        public EventHitBuilder EventLabel ( Guid value ) => this.WithParameter ( MeasurementProtocolParameter.EventLabel, value );

        /// <summary>
        /// Zero is accepted and only negative values throw: -1 fails, while 0 is stored.
        /// </summary>
        public EventHitBuilder EventValue ( Int64 value ) {
            if ( value < 0L ) {
                throw new ArgumentOutOfRangeException ( $"{nameof ( value )}" , value,  "must be not negative" );
            }

            return this.WithParameter ( MeasurementProtocolParameter.EventValue, value );
        }


        protected override void Validate () {
            base.Validate ();

            this.MustContainParameter ( MeasurementProtocolParameter.EventCategory );
            this.MustContainParameter ( MeasurementProtocolParameter.EventAction );
        }
    }
}
