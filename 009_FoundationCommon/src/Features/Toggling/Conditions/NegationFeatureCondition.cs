namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives

    
    #endregion

    /// <summary>
    /// Represents a unary feature evaluation condition that is satisfied if the operand of the condition is not satisfied (the logical NOT operator).
    /// </summary>
    public sealed class NegationFeatureCondition : UnaryFeatureCondition
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of the <see cref="NegationFeatureCondition"/> class using the specified <paramref name="operand"/>.
        /// </summary>
        /// <param name="operand">
        /// Specifies the operand of the negation condition to be inverted.
        /// The operand must evaluate to <c>false</c> for the operation to succeed.
        /// </param>
        public NegationFeatureCondition(IFeatureCondition operand)
            : base(operand)
        {
        }

        #endregion
    }
}
