namespace Foundation.Common.Features.Fluent
{
    #region Using Directives

    using System.Diagnostics.CodeAnalysis;
    using Toggling;

    using Annotations;
    using Toggling.Conditions;

    #endregion

    /// <summary>
    /// Represents a type for building complex feture conditions supporting fluent-style composition.
    /// </summary>
    public sealed class FeatureAvailability
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="Condition"/> property.
        /// </summary>
        private readonly IFeatureCondition condition;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureAvailability"/> class using the specified <paramref name="condition"/>.
        /// </summary>
        /// <param name="condition">
        /// Specifies the associated condition.
        /// </param>
        public FeatureAvailability(IFeatureCondition condition)
        {
            // A null condition throws, so every FeatureAvailability wraps a real condition tree.
            Check.NotNull(condition, "condition");

            this.condition = condition;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value of the <see cref="Condition"/> property.
        /// </summary>
        public IFeatureCondition Condition
        {
            get
            {
                return this.condition;
            }
        }
        #endregion

        #region Operators

        /// <summary>
        /// Implements the binary logical AND (<c>&amp;</c>) operator be evaluating to true if and only if both operands are true.
        /// </summary>
        /// <param name="left">
        /// The left operand, one a <see cref="FeatureAvailability"/>.
        /// </param>
        /// <param name="right">
        /// The right operand, also a <see cref="FeatureAvailability"/>.
        /// </param>
        /// <returns>
        /// A new <see cref="FeatureAvailability"/> instance resulting from the binary logical and operation.
        /// </returns>
        public static FeatureAvailability operator &(FeatureAvailability left, FeatureAvailability right)
        {
            // These operators build a new node and never change the operands. Each use of & nests
            // one more level, so a & b & c becomes AND(AND(a, b), c) rather than a single
            // three-way AND.
            Check.NotNull(left, "left");
            Check.NotNull(right, "right");

            return new FeatureAvailability(new ConjunctionFeatureCondition(left.Condition, right.Condition));
        }

        /// <summary>
        /// Implements the binary logical OR (<c>|</c>) operator be evaluating to true if either of the operands are true.
        /// </summary>
        /// <param name="left">
        /// The left operand, one a <see cref="FeatureAvailability"/>.
        /// </param>
        /// <param name="right">
        /// The right operand, also a <see cref="FeatureAvailability"/>.
        /// </param>
        /// <returns>
        /// A new <see cref="FeatureAvailability"/> instance resulting from the binary logical OR operation.
        /// </returns>
        public static FeatureAvailability operator |(FeatureAvailability left, FeatureAvailability right)
        {
            Check.NotNull(left, "left");
            Check.NotNull(right, "right");

            // The OR node wraps the operands' conditions without copying them, so the same subtree
            // can be shared between several results.
            return new FeatureAvailability(new DisjunctionFeatureCondition(left.Condition, right.Condition));
        }

        /// <summary>
        /// Implements the unary logical NOT (<c>!</c>) operator by negating the specified <paramref name="availability"/> operand.
        /// </summary>
        /// <param name="availability">
        /// Specifies the operand to be negated.
        /// </param>
        /// <returns>
        /// A new <see cref="FeatureAvailability"/> instance resulting from the logical negation operation.
        /// </returns>
        public static FeatureAvailability operator !(FeatureAvailability availability)
        {
            Check.NotNull(availability, "availability");

            // Applying ! twice wraps the condition twice, NOT(NOT(x)), and is not reduced back to
            // x.
            return new FeatureAvailability(new NegationFeatureCondition(availability.Condition));
        }

        #endregion
    }
}
