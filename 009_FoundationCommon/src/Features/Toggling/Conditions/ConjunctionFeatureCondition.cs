namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives


    using Annotations;
    
    #endregion

    /// <summary>
    /// Represents a multary feature evaluation condition that is satisfied if all <see cref="MultaryFeatureCondition.Operands"/> are satisfied (the binary logical AND operator).
    /// </summary>
    public sealed class ConjunctionFeatureCondition : MultaryFeatureCondition
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of the <see cref="ConjunctionFeatureCondition"/> class using the specified condition <paramref name="operands"/>.
        /// </summary>
        /// <param name="operands">
        /// Specifies the operands of the conjunction condition. 
        /// All operands must evaluate to <c>true</c> for the operation to succeed.
        /// </param>
        public ConjunctionFeatureCondition(params IFeatureCondition[] operands)
            : base(operands)
        {
        }

        #endregion
    }
}
