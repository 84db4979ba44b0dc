namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives


    using Annotations;
    
    #endregion

    /// <summary>
    /// Represents a feature evaluation condition associated with an existing available feature.
    /// </summary>
    public sealed class InheritedFeatureCondition : IFeatureCondition
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="FeatureKey"/> property.
        /// </summary>
        private readonly FeatureKey featureKey;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InheritedFeatureCondition"/> class using the specified <paramref name="featureKey"/>.
        /// </summary>
        /// <param name="featureKey">
        /// Specifies the feature that this condition inherits its values from.
        /// </param>
        public InheritedFeatureCondition(FeatureKey featureKey)
        {
            // The key is not validated here, so a default FeatureKey with a null key is accepted.
            // The string conversion path rejects empty keys earlier.
            this.featureKey = featureKey;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the feature identifier of the <see cref="InheritedFeatureCondition"/>.
        /// </summary>
        public FeatureKey FeatureKey
        {
            // The evaluator resolves this key to another feature's state. Nothing here stops a
            // feature from referring to itself.
            get
            {
                return this.featureKey;
            }
        }
        #endregion
    }
}
