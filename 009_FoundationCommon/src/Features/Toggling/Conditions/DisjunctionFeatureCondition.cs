namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives


    using Annotations;
    
    #endregion

    /// <summary>
    /// Represents a multary feature evaluation condition that is satisfied if any <see cref="MultaryFeatureCondition.Operands"/> are satisfied (the binary logical OR operator).
    /// </summary>
    public sealed class DisjunctionFeatureCondition : MultaryFeatureCondition
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of the <see cref="DisjunctionFeatureCondition"/> class using the specified condition <paramref name="operands"/>.
        /// </summary>
        /// <param name="operands">
        /// Specifies the operands of the disjunction condition. 
        /// At least one operand must evaluate to <c>true</c> for the operation to succeed.
        /// </param>
        public DisjunctionFeatureCondition(params IFeatureCondition[] operands)
            : base(operands)
        {
        }

        #endregion
    }
}
