namespace Foundation.Common.Features.Toggling.Conditions
{
    /// <summary>
    /// Represents a feature evaluation condition with a constant boolean output and no inputs.
    /// </summary>
    public sealed class ConstantFeatureCondition : IFeatureCondition
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="Value"/> property.
        /// </summary>
        private readonly bool value;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstantFeatureCondition"/> class.
        /// </summary>
        /// <param name="value">
        /// Specifies the constant value associated with the constant boolean output of this condition.
        /// </param>
        public ConstantFeatureCondition(bool value)
        {
            // Any bool is accepted, and the output is fixed from this point on. ConditionFactory
            // uses this class for Never, Always and the OS bitness check.
            this.value = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value of the constant condition.
        /// </summary>
        public bool Value
        {
            // The value stays the same for the lifetime of the instance, so evaluators can read it
            // at any time.
            get
            {
                return this.value;
            }
        }
        #endregion
    }
}
