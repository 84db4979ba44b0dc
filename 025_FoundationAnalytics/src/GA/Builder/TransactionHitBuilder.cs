/*
 * Builds a transaction hit keyed by a transaction ID that must be non-empty. Affiliation, revenue,
 * shipping and tax are optional chained setters. Validation runs the base checks and then requires
 * only the transaction ID.
 */
using Foundation.Annotations;

namespace Foundation.Analytics.GA.Builder
{
    public sealed class TransactionHitBuilder : HitBuilder
    {
        internal TransactionHitBuilder(string transactionId)
        {
            Check.NotEmpty(transactionId, nameof(transactionId));

            this.HitType(HitType.Transaction).TransactionID(transactionId);
        }

        public TransactionHitBuilder TransactionID(string value)
        {
            Check.NotEmpty(value, nameof(value));

            return this.WithParameter(MeasurementProtocolParameter.TransactionID, value);
        }

        public TransactionHitBuilder TransactionAffiliation(string value)
        {
            // The affiliation gets only a null check, unlike the non-empty check on the
            // transaction ID.
            Check.NotNull(value, nameof(value));

            return this.WithParameter(MeasurementProtocolParameter.TransactionAffiliation, value);
        }

        /// <summary>
        /// Revenue, shipping and tax accept any double with no range check, so negative, NaN or
        /// infinite values pass straight into the parameters.
        /// </summary>
        public TransactionHitBuilder TransactionRevenue(double value)
        {
            return this.WithParameter(MeasurementProtocolParameter.TransactionRevenue, value);
        }

        public TransactionHitBuilder TransactionShipping(double value)
        {
            return this.WithParameter(MeasurementProtocolParameter.TransactionShipping, value);
        }

        public TransactionHitBuilder TransactionTax(double value)
        {
            return this.WithParameter(MeasurementProtocolParameter.TransactionTax, value);
        }

        protected override void Validate()
        {
            base.Validate();

            this.MustContainParameter(MeasurementProtocolParameter.TransactionID);
        }
    }
}
