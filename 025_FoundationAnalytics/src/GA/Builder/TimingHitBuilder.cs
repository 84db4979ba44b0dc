/*
 * Builds a user-timing hit. The category, variable name and a long time value are required and are
 * set at construction. A label and browser page-timing fields, such as DNS, TCP connect, server
 * response and content load times, can be added with chained setters. Validation runs the base
 * checks, then requires only the three user-timing parameters.
 */
using Foundation.Annotations;

namespace Foundation.Analytics.GA.Builder
{
    public sealed class TimingHitBuilder : HitBuilder
    {
        internal TimingHitBuilder(string category, string variable, long time)
        {
            Check.NotEmpty(category, nameof(category));
            Check.NotEmpty(variable, nameof(variable));

            // Going through the public setters repeats the empty checks already made above for the
            // category and variable name.
            this.HitType(HitType.Timing).UserTimingCategory(category).UserTimingVariableName(variable).UserTimingTime(time);
        }

        public TimingHitBuilder UserTimingCategory(string value)
        {
            Check.NotEmpty(value, nameof(value));

            return this.WithParameter(MeasurementProtocolParameter.UserTimingCategory, value);
        }

        public TimingHitBuilder UserTimingVariableName(string value)
        {
            Check.NotEmpty(value, nameof(value));

            return this.WithParameter(MeasurementProtocolParameter.UserTimingVariableName, value);
        }

        /// <summary>
        /// The time is stored without a range check, so zero or negative values are accepted.
        /// Validate only checks that the parameter is present.
        /// </summary>
        public TimingHitBuilder UserTimingTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.UserTimingTime, value);
        }

        /// <summary>
        /// The label gets only a null check, unlike the non-empty check applied to the category and
        /// variable name.
        /// </summary>
        public TimingHitBuilder UserTimingLabel(string value)
        {
            Check.NotNull(value, nameof(value));

            return this.WithParameter(MeasurementProtocolParameter.UserTimingLabel, value);
        }

        /// <summary>
        /// This page-timing setter and the ones below take any long value and are not required by
        /// Validate, so a timing hit may carry none of them.
        /// </summary>
        public TimingHitBuilder PageLoadTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.PageLoadTime, value);
        }

        public TimingHitBuilder DnsTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.DnsTime, value);
        }

        public TimingHitBuilder PageDownloadTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.PageDownloadTime, value);
        }

        public TimingHitBuilder RedirectResponseTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.RedirectResponseTime, value);
        }

        public TimingHitBuilder TcpConnectTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.TcpConnectTime, value);
        }

        public TimingHitBuilder ServerResponseTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.ServerResponseTime, value);
        }

        public TimingHitBuilder DomInteractiveTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.DomInteractiveTime, value);
        }

        public TimingHitBuilder ContentLoadTime(long value)
        {
            return this.WithParameter(MeasurementProtocolParameter.ContentLoadTime, value);
        }

        protected override void Validate()
        {
            base.Validate();

            this.MustContainParameter(MeasurementProtocolParameter.UserTimingCategory);
            this.MustContainParameter(MeasurementProtocolParameter.UserTimingVariableName);
            this.MustContainParameter(MeasurementProtocolParameter.UserTimingTime);
        }
    }
}
