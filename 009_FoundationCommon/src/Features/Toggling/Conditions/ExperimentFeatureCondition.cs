namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives


    using Annotations;

    #endregion

    /// <summary>
    /// Represents a feature evaluation condition that is satisfied if the corresponding <see cref="ExperimentKey"/> directly matches the <see cref="IFeatureCondition"/> based on the specified <see cref="Policy"/>.
    /// </summary>
    public sealed class ExperimentFeatureCondition : IFeatureCondition
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="ExperimentKey"/> property.
        /// </summary>
        private readonly string experimentKey;

        /// <summary>
        /// Stores the value of the <see cref="Policy"/> property.
        /// </summary>
        private readonly ExperimentFeatureConditionPolicy policy;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExperimentFeatureCondition"/> class.
        /// </summary>
        /// <param name="experimentKey">
        /// Specifies the key of the experiment that must satisfy the provided <paramref name="policy"/> for this condition to be deemed satisfied.
        /// </param>
        /// <param name="policy">
        /// Specifies the experiment availability policy.
        /// </param>
        public ExperimentFeatureCondition(string experimentKey, ExperimentFeatureConditionPolicy policy)
        {
            // Only the key is validated. The policy enum is stored without a range check, so an
            // undefined enum value is kept as it is.
            Check.NotEmpty(experimentKey, "experimentKey");

            this.experimentKey = experimentKey;
            // ConditionFactory passes EqualToTrue for ExperimentIsEnabled and Contains for
            // ExperimentDefined. The policy decides how the experiment key is tested.
            this.policy = policy;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the key of the experiment corresponding to the condition.
        /// </summary>
        public string ExperimentKey
        {
            // This key is the experiment identifier that the evaluator looks up, and it is never
            // empty.
            get
            {
                return this.experimentKey;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Policy"/> condition.
        /// </summary>
        public ExperimentFeatureConditionPolicy Policy
        {
            // The meaning of each policy value is applied by the evaluator, not by this class.
            get
            {
                return this.policy;
            }
        }
        #endregion
    }
}
