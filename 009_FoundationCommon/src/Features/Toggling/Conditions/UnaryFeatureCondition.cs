namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives


    using Annotations;
    
    #endregion

    /// <summary>
    /// Represents a feature evaluation condition that is applied to a single operand.
    /// </summary>
    public abstract class UnaryFeatureCondition : IFeatureCondition
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="Operand"/> property.
        /// </summary>
        private readonly IFeatureCondition operand;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UnaryFeatureCondition"/> class using the specified <paramref name="operand"/>.
        /// </summary>
        /// <param name="operand">
        /// Specifies the singular feature conditional operand that this operator should be applied to.
        /// </param>
        protected UnaryFeatureCondition(IFeatureCondition operand)
        {
            // A null operand is rejected here, so NegationFeatureCondition always wraps a real
            // condition.
            Check.NotNull(operand, "operand");

            this.operand = operand;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="IFeatureCondition"/> operand associated with this <see cref="UnaryFeatureCondition"/> instance.
        /// </summary>
        public IFeatureCondition Operand
        {
            // The stored operand is returned unchanged.
            get
            {
                return this.operand;
            }
        }
        #endregion
    }
}
