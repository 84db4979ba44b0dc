/*
 * Evaluates negation, conjunction and disjunction conditions by resolving each operand through the
 * resolver catalog and combining the results. The catalog picks the resolver per operand, so
 * nested operators come back here while leaf conditions go to their own resolvers. The public
 * Resolve checks the runtime type and hands off to a typed private overload.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;

namespace Foundation.Vpn.Features.ConditionResolvers
{
    /// <summary>
    ///     Resolves the feature conditions belonging to the <see cref="UnaryFeatureCondition" />,
    ///     <see cref="MultaryFeatureCondition" />
    ///     classes dividing them into negation, conjunction and disjunction.
    /// </summary>
    internal sealed class OperatorsFeatureConditionResolver : IFeatureConditionResolver
    {
        /// <summary>
        /// Each operand's resolver is looked up here at resolve time, not at construction. The
        /// catalog may therefore be filled after this instance is created, as long as it is
        /// complete before the first Resolve.
        /// </summary>
        private readonly IFeatureConditionResolverCatalog _conditionResolverCatalog;

        /// <summary>
        ///     Initializes a new instance of the <see cref="OperatorsFeatureConditionResolver" /> class.
        /// </summary>
        /// <param name="conditionResolverCatalog">A fully configured catalog instance containing all the condition resolvers.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OperatorsFeatureConditionResolver(IFeatureConditionResolverCatalog conditionResolverCatalog)
        {
            Check.NotNull(conditionResolverCatalog, nameof(conditionResolverCatalog));

            _conditionResolverCatalog = conditionResolverCatalog;
        }

        #region IFeatureConditionResolver

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanProcess(IFeatureCondition condition)
        {
            Check.NotNull(condition, nameof(condition));
            return condition is NegationFeatureCondition || condition is ConjunctionFeatureCondition || condition is DisjunctionFeatureCondition;
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Resolve(IFeatureCondition condition)
        {
            Check.NotNull(condition, nameof(condition));
            switch (condition)
            {
                case NegationFeatureCondition negationFeatureCondition:
                    // Overload resolution picks the private overload for the narrower type here;
                    // without those overloads these calls would re-enter this method forever.
                    return Resolve(negationFeatureCondition);
                case ConjunctionFeatureCondition conjunctionFeatureCondition:
                    return Resolve(conjunctionFeatureCondition);
                case DisjunctionFeatureCondition disjunctionFeatureCondition:
                    return Resolve(disjunctionFeatureCondition);
                default:
                    // Reached only for the types CanProcess rejects.
                    throw new InvalidOperationException("Unsupported condition type: " + condition.GetType());
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Resolve(ConjunctionFeatureCondition condition)
        {
            // Select is lazy, so All stops at the first false operand and later operands are not
            // resolved; with no operands the result is true.
            return condition.Operands.Select(b => _conditionResolverCatalog.FindResolverFor(b).Resolve(b))
                            .All(b => b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Resolve(DisjunctionFeatureCondition condition)
        {
            // Any stops at the first true operand; with no operands the result is false.
            return condition.Operands.Select(b => _conditionResolverCatalog.FindResolverFor(b).Resolve(b))
                            .Any(b => b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Resolve(NegationFeatureCondition condition)
        {
            return !_conditionResolverCatalog.FindResolverFor(condition.Operand)
                                             .Resolve(condition.Operand);
        }
    }
}
