using Foundation.Annotations;

namespace Foundation.Analytics.GA.Builder
{
    /// <summary>
    /// Provides the ability to create <see cref="Hit"/>s for items.
    /// </summary>
    public sealed class ItemHitBuilder : HitBuilder
    {
        internal ItemHitBuilder(string transactionId, string itemName)
        {
            // The constructor checks only for null, so an empty string reaches the setters below,
            // whose NotEmpty checks then reject it.
            Check.NotNull(transactionId, nameof(transactionId));
            Check.NotNull(itemName, nameof(itemName));

            // HitType is set first so the hit is typed as an item before any item field is added.
            // Going through the public setters applies the same checks to constructor arguments as
            // to later calls.
            this.HitType(HitType.Item).TransactionID(transactionId).ItemName(itemName);
        }

        /// <summary>
        /// Sets the <see cref="MeasurementProtocolParameter.TransactionID"/> parameter, which represents
        /// the unique identifier for the transaction.
        /// </summary>
        /// <param name="value">The unique identifier for the transaction.</param>
        /// <returns>This instance.</returns>
        public ItemHitBuilder TransactionID(string value)
        {
            // Calling this again with a new value goes through WithParameter under the same key.
            // Validate only checks that the parameter is present, not how many times it was set.
            Check.NotEmpty(value, nameof(value));
            return this.WithParameter(MeasurementProtocolParameter.TransactionID, value);
        }

        /// <summary>
        /// Sets the <see cref="MeasurementProtocolParameter.ItemName"/> parameter, which represents
        /// the name of the item.
        /// </summary>
        /// <param name="value">The name of the item.</param>
        /// <returns>This instance.</returns>
        public ItemHitBuilder ItemName(string value)
        {
            Check.NotEmpty(value, nameof(value));
            return this.WithParameter(MeasurementProtocolParameter.ItemName, value);
        }

        /// <summary>
        /// Sets the <see cref="MeasurementProtocolParameter.ItemPrice"/> parameter, which represents
        /// the cost per single item (unit price, usually in the requested currency).
        /// </summary>
        /// <param name="value">The cost per single item (unit price, usually in the requested currency).</param>
        /// <returns>This instance.</returns>
        public ItemHitBuilder ItemPrice(double value)
        {
            // Price takes any double, including zero, negative and non-finite values. Nothing here
            // limits its range or precision.
            return this.WithParameter(MeasurementProtocolParameter.ItemPrice, value);
        }

        /// <summary>
        /// Sets the <see cref="MeasurementProtocolParameter.ItemQuantity"/> parameter, which represents
        /// the number of items purchased.
        /// </summary>
        /// <param name="value">The number of items purchased.</param>
        /// <returns>This instance.</returns>
        public ItemHitBuilder ItemQuantity(long value)
        {
            // Quantity is not checked, so zero and negative counts are passed on as they are.
            return this.WithParameter(MeasurementProtocolParameter.ItemQuantity, value);
        }

        /// <summary>
        /// Sets the <see cref="MeasurementProtocolParameter.ItemCode"/> parameter, which represents
        /// the SKU/code for the item
        /// </summary>
        /// <param name="value">The SKU/code for the item</param>
        /// <returns>This instance.</returns>
        public ItemHitBuilder ItemCode(string value)
        {
            // Code and category are optional, but once supplied they must not be empty. A caller
            // that has no value should skip the call rather than pass an empty string.
            Check.NotEmpty(value, nameof(value));
            return this.WithParameter(MeasurementProtocolParameter.ItemCode, value);
        }

        /// <summary>
        /// Sets the <see cref="MeasurementProtocolParameter.ItemCategory"/> parameter, which represents
        /// the category to which the item belongs.
        /// </summary>
        /// <param name="value">The category to which the item belongs.</param>
        /// <returns>This instance.</returns>
        public ItemHitBuilder ItemCategory(string value)
        {
            Check.NotEmpty(value, nameof(value));
            return this.WithParameter(MeasurementProtocolParameter.ItemCategory, value);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override void Validate()
        {
            // Base checks run first, then the two fields an item hit cannot do without. Validate
            // can fail if a later override of the builder's stored parameters removes either
            // field.
            base.Validate();
            // The transaction reference and item name are the only required fields. Price,
            // quantity, code and category may all be absent.
            MustContainParameter(MeasurementProtocolParameter.TransactionID);
            MustContainParameter(MeasurementProtocolParameter.ItemName);
        }
    }
}
