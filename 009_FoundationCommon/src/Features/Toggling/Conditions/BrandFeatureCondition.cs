namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives


    using Annotations;
    
    #endregion

    /// <summary>
    /// Represents a feature evaluation condition that is satisfied if the current instance of this application is associated with the configured <see cref="Brand"/>.
    /// </summary>
    public sealed class BrandFeatureCondition : IFeatureCondition
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="Brand"/> property.
        /// </summary>
        private readonly string brand;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BrandFeatureCondition"/> class.
        /// </summary>
        /// <param name="brand">
        /// Specifies the feature availability brand.
        /// </param>
        public BrandFeatureCondition(string brand)
        {
            // The brand is checked once at construction, so the Brand property is never empty on a
            // constructed instance.
            Check.NotEmpty(brand, "brand");

            // No matching happens in this class; it only holds the brand for whatever code
            // evaluates the condition.
            this.brand = brand;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value of the <see cref="Brand"/> condition.
        /// </summary>
        public string Brand
        {
            get
            {
                return this.brand;
            }
        }

        #endregion
    }
}
