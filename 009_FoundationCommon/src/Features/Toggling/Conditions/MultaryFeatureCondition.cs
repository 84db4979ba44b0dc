namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives

    using System.Collections.Generic;

    using Annotations;
    
    #endregion

    /// <summary>
    /// Represents a feature evaluation condition that is arbitrarily unary, binary, or higher-order.
    /// </summary>
    public abstract class MultaryFeatureCondition : IFeatureCondition
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="Operands"/> property.
        /// </summary>
        private readonly IReadOnlyCollection<IFeatureCondition> operands;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MultaryFeatureCondition"/> class using the specified <paramref name="operands"/>.
        /// </summary>
        /// <param name="operands">
        /// Specifies the feature conditional operand dependencies.
        /// </param>
        protected MultaryFeatureCondition(IReadOnlyCollection<IFeatureCondition> operands)
        {
            // Zero operands is rejected, so AND and OR always have something to combine. Null
            // elements inside the collection are not checked.
            Check.NotEmpty(operands, "operands");
                        
            // The caller's collection is stored by reference. The params arrays from the
            // subclasses could still be changed by whoever passed them in.
            this.operands = operands;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the collection of <see cref="IFeatureCondition"/> operands associated with this <see cref="MultaryFeatureCondition"/> instance.
        /// </summary>
        public IReadOnlyCollection<IFeatureCondition> Operands
        {
            // This exposes the stored collection itself, as a read-only view.
            get
            {
                return this.operands;
            }
        }

        #endregion
    }
}
